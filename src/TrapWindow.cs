/*
 * Runs the trap event on a timer. StartTrap resets the state and waits, ActionMade starts the
 * clock, and Update steps through phases by elapsed time while refreshing the stats cards every
 * frame. Each team member loses the same random amount of health once. After six seconds a
 * coroutine tells trapOverCallBack whether the team came through. StartTrap must run before each
 * trap, because it clears the one-shot flags that stop the damage and the ending from repeating.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrapWindow : GenericWindow
{
    /// <summary>
    /// The argument is false only when every entry of the checked array is true.
    /// </summary>
    public delegate void TrapOver(bool playerWin);

    private static float rng;
    private float _time;
    private float _timeUp;

    private bool _damageDealt;
    private bool _trapOver;

    public GameObject MysteryCoil;

    private bool _actionMade;
    private float _progress;

    private bool[] _allPlayersDead;

    public TrapWindow.TrapOver trapOverCallBack;

    public void StartTrap()
    {
        _time = 0;
        _progress = 1;
        _actionMade = false;
        // A _Progress of 1 resets the coil material. Update lowers it to zero after the click.
        MysteryCoil.GetComponent<Image>().material.SetFloat("_Progress", _progress);
        MysteryCoil.GetComponent<Button>().enabled = true;
        rng = Random.Range(0, 3);
        GameFcts.CardInteraction(false);
        FindObjectOfType<AudioManager>().Play("WAITING");
        _damageDealt = false;
        _trapOver = false;
        _time = 0;
        _timeUp = 0;
    }

    private void Update()
    {
        if (!_actionMade)
        {
            GameFcts.Transition(true);
        } else {
            // Progress drops by the frame time, so it reaches zero about one second after
            // ActionMade.
            if (_progress > 0) {
                _progress -= Time.deltaTime;
                MysteryCoil.GetComponent<Image>().material.SetFloat("_Progress", _progress);
            }
            
            UpdatePlayerStats();
            _time += Time.deltaTime;
            // The phases are: 0 to 2 s shows the message, 2 to 5 s runs TRAP, 5 to 6 s transitions
            // out, and after that comes a one-time ending.
            if (_time < 2f)
            {
                GameFcts.Transition(true);
                DisplayMessage("Your team have been trapped !");
            }
            else if (_time < 5f)
            {
                TRAP();
            }
            else if (_time < 6f)
            {
                GameFcts.Transition(false);
            }
            else if (!_trapOver)
            {
                // Runs once, on the first frame after six seconds.
                _trapOver = true;
                GameFcts.CheckBoolArray(Data.Team, out _allPlayersDead);
                // Update keeps running after this, and _trapOver stops this branch from running
                // again.
                StartCoroutine(OnTrapOver());
                FindObjectOfType<AudioManager>().FadeOutTrap();
                Data.OnEvent = false;
            }
        }
    }

    private System.Collections.IEnumerator OnTrapOver()
    {
        // A zero-second wait still puts the rest of the coroutine off to a later frame.
        yield return new WaitForSeconds(0f);
        GameFcts.CheckBoolArray(Data.Team, out _allPlayersDead);
        // When the team ends all dead, the score is recorded and the speed button is reset before
        // the callback runs.
        if (GameFcts.AreAllTrue(_allPlayersDead))
        {
            // The run ends here, so its score is written as a lost battle writes it.
            Data.LastScore = $"LVL {Data.Level} : " + string.Join(" / ", System.Array.ConvertAll(Data.Team, t => $"<color=#{ColorUtility.ToHtmlStringRGB(t.color)}>{t.name}</color>"));
            GameObject.Find("SpeedButton").GetComponent<Speed>().ResetSpeedButton();
        }

        if (trapOverCallBack != null)
        {
            // Suppose three team entries are all true: AreAllTrue returns true, so the callback
            // gets false.
            trapOverCallBack(!GameFcts.AreAllTrue(_allPlayersDead));
        }
    }

    private static void DisplayMessage(string text)
    {
        // The index is the enum value minus one, so MessageWindow (9) opens index 8.
        var messageWindow = manager.Open((int)Windows.MessageWindow - 1, false) as MessageWindow;
        if (messageWindow != null) messageWindow.text = text;
    }

    private static void UpdatePlayerStats()
    {
        var statsWindow = (StatsWindow)manager.GetWindow((int)Windows.StatsWindow - 1);
        statsWindow.UpdateStats();
    }

    /// <summary>
    /// Damage is dealt only once, guarded by _damageDealt, during the first two seconds of this
    /// phase.
    /// </summary>
    private void TRAP()
    {
        _timeUp += Time.deltaTime;

        // _timeUp grows only on frames inside the 2 to 5 s phase, so after two seconds of that
        // phase TRAP does nothing.
        if (!(_timeUp < 2f)) return;

        // With Data.Level 4 the float falls between 2 and 6. The int cast truncates it, so 4.7
        // becomes 4 HP lost by each member.
        rng = Random.Range(Data.Level / 2f, Data.Level * 1.5f);
        if (!_damageDealt)
        {
            foreach (var team in Data.Team)
            {
                team.DecreaseHealth((int)rng);
            }

            var statsWindow = (StatsWindow)manager.GetWindow((int)Windows.StatsWindow - 1);
            statsWindow.UpdateStats();
            DisplayMessage("Your companions have lost <color=red>" + (int)rng + "</color> HP !");
        }

        _damageDealt = true;
    }

    public void ActionMade()
    {
        FindObjectOfType<AudioManager>().Stop("WAITING");
        FindObjectOfType<AudioManager>().Play("TRAP");
        _actionMade = true;
        // Disabling the coil button stops it taking further clicks until StartTrap turns it back
        // on.
        MysteryCoil.GetComponent<Button>().enabled = false;
    }
}
