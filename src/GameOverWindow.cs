/*
 * Shows the end-of-run screen. Open awards the run's gold, then Update reveals the last score, the
 * best score and the gold one step at a time before it enables the buttons. Next or Retry starts a
 * one-second transition that leads to the start window or back to the game window.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class GameOverWindow : GenericWindow // Attached :: Canvas -> Windows -> Game Over
{
	[SerializeField] private Text lastRunTitle;
	[SerializeField] private Text lastRunScore;
	[SerializeField] private Text bestRunTitle;
	[SerializeField] private Text bestRunScore;
	[SerializeField] private Text currentGolds;
	[SerializeField] private Button[] buttons;
	private float statDelay = 1f;
	private float _delay;
	private int _currentStat;
	private bool _onExit;
	private bool _onRetry;
	private float _time;

	public override void Open()
	{
		foreach (var button in buttons) button.interactable = false;
		ClearText();
		Data.CurrentGolds = 0;
		Data.DeployedGold = true;
		_time = 0;
		_onExit = false;
		_onRetry = false;
		_currentStat = 0;

		// Begin music
		FindObjectOfType<AudioManager>().Play("GAME OVER");

		GoldCalcul();

		base.Open();
	}

	private void Update()
	{
		GameOverWindowTransition();
		// _delay grows by a fixed 0.05 per frame, not per second, so a new step shows after about
		// twenty frames. Once _currentStat is -1 the steps are done and only the gold text
		// refreshes.
		if (_currentStat != -1) _delay += .05f;
		else currentGolds.text = "You won\n" + Data.CurrentGolds + " G !";
		if (_delay <= statDelay) return;
		ShowNextStat();
		_delay = 0;
	}

	public void OnNext()
	{
		_onExit = true;
		Data.Surrender = false ;
	}

	public void OnRetry()
	{
		_onExit = true;
		_onRetry = true;
		Data.Surrender = false;
	}

	private void GameOverWindowTransition()
	{
		if (_onExit)
		{
			_time += Time.deltaTime;
			if (_time < 1) GameFcts.Transition(false);
			else OnNextWindow(_onRetry ? (int)Windows.GameWindow - 1 : (int)Windows.StartWindow - 1);
		}
		else GameFcts.Transition(true);
	}

	private void ClearText()
	{
		lastRunTitle.text = string.Empty;
		lastRunScore.text = string.Empty;
		bestRunTitle.text = string.Empty;
		bestRunScore.text = string.Empty;
		currentGolds.text = string.Empty;
	}

	private void ShowNextStat()
	{
		switch (_currentStat)
		{
			case 0:
				lastRunTitle.text = "Last Run";
				break;
			case 1:
				lastRunScore.text = Data.LastScore;
				break;
			case 2:
				bestRunTitle.text = "Best Run";
				break;
			case 3:
				if (Data.TutorialIndex[0]) SaveLoad.Load();
				if (Data.BestScore == string.Empty) Data.BestScore = Data.LastScore;
				// BestScore has the same form as LastScore, so its first run of digits is the
				// level. With a best of "LVL 7" and a current level of 9, LastScore replaces it.
				int bestLevel = int.Parse(Regex.Match(Data.BestScore, @"\d+").Value);
				if (Data.Level > bestLevel) Data.BestScore = Data.LastScore;
				if (Data.TutorialIndex[0]) SaveLoad.Save();
				bestRunScore.text = Data.BestScore;
				break;
			case 4:
				currentGolds.text = "You won\n" + Data.CurrentGolds + " G !";
				// Level is cleared only after step 3 has compared it, so these steps must stay in
				// this order.
				Data.Level = 0;
				if (Data.TutorialIndex[0]) SaveLoad.Save();
				foreach (var button in buttons) button.interactable = true;
				break;
			default:
				_currentStat = -1;
				break;
		}

		if (_currentStat != -1) _currentStat++;
	}

	private void GoldCalcul()
	{
		Data.Ads = !Data.Surrender;

		// Five gold per level reached, so level 6 gives 30.
		for (int i = 0; i < Data.Level; i++) Data.CurrentGolds += 5;

		// The flag adds the gold to the total only once, and nothing here clears it, so later
		// opens only display the amount.
		if (Data.TriggerOnceCurrentGolds) return;
		Data.TriggerOnceCurrentGolds = true;
		Data.Golds += Data.CurrentGolds;

		if (Data.TutorialIndex[0]) SaveLoad.Save();
	}
}
