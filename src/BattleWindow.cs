using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Battle screen driver: each frame refreshes HP and labels, counts survivors, dissolves dead
/// monsters and, once a card is clicked, runs one player/monster exchange through a coroutine.
/// </summary>
public class BattleWindow : GenericWindow // Attached to: Window Battle -> Buttons -> ActionPanel;
{
	#region Attributes

	//3 MINIONS + 1 BOSS
	public GameObject actionsGroup;
	public Image BackgroundPlace;
	public Sprite[] Backgrounds;

	//Transition system purpose only
	private bool _battleEnd;
	private bool _triggerEndBattle;

	//spawner monsters
	public GameObject monsterPrefab;
	public Material monsterShader;

	private GameObject[] monsters;
	private GameObject[] monsterImages;

	private float[] progress;
	private GameObject[] monsterHP;
	private GameObject[] monsterHPTexts;
	private GameObject[] monsterAttacked;

	private float _monsterPercent;


	//FSM
	private int _iterationPlayer;
	private bool[] _allPlayersDead;
	private int _currentMonster;
	private bool[] _allMonstersDead;
	private int _currentBoss;
	/// <summary>
	/// Static, so the value is shared by every BattleWindow instance and survives between battles
	/// until StartBattle sets it again.
	/// </summary>
	private static bool nextActionPlayer = true;
	public delegate void BattleOver(bool playerWin);
	public BattleOver battleOverCallBack;
	#endregion

	public override void Open() // Pressing attack button leads here, opening the Battle Window
	{
		base.Open();
		actionsGroup.SetActive(true);

		BackgroundPlace.sprite = Backgrounds[Random.Range(0, Backgrounds.Length)];

		FindObjectOfType<AudioManager>().Play("BATTLE");

		_battleEnd = false;
	}

	public void Update()
	{
		// Bind all visual information for user regarding Players states (position, HP, attack visual)
		UpdatePlayerStats(); 

		// Bind all visual information for user regarding Monster states (position, HP, attack visual)
		UpdateMonsterLabel(Data.OnBoss);

		// Update number of player alive for business logic
		if (!_triggerEndBattle)
		{
			// Recounted every frame until the end is triggered; LauchOnBattleOver then pins both
			// counts to -1 so the end check cannot fire twice.
			Data.PlayersAlive = 0;
			foreach (Actor player in Data.Team) if (player.alive) Data.PlayersAlive++;
		}

		// Update number of monster alive for business logic
		if (!_triggerEndBattle)
		{
			Data.MonstersAlive = 0;
			Actor[] target = Data.OnBoss ? Data.Boss : Data.Monsters;
			foreach (Actor monster in target) if (monster.alive) Data.MonstersAlive++;
		}

		//	Dissolve target if its state is set as "dead"
		DissolveMonster(Data.OnBoss ? Data.Boss : Data.Monsters);

		// Below world can see gameobjects from above world
		GameFcts.Transition(!_battleEnd);

		// Bind all mouse input on Card to let user choose action freely in player turn
		GameFcts.CardInteraction(nextActionPlayer);

		//Track Battle end and call relative business logic function
		if (Data.PlayersAlive == 0 || Data.MonstersAlive == 0) LauchOnBattleOver();

		// Bind all visual color for clearer understanding of player only action capabilities regarding if alive state is true or false
		ResumeAliveButton();

		// Wait for player input of card selection
		if (!Data.AnyActionClicked) return;

		// Bind all visual of the game which have to stop during ennemy/player attack animation
		Data.OnBattleTurn = true;

		// For AI and delay between each spell, hereby player automatically spell
		Data.AnyActionClicked = false;

		//Confine player card interaction their ahead of monsters end right before it's player turn to select its action
		foreach (Transform child in actionsGroup.transform)
			child.GetComponent<Button>().interactable = false;

		// Switch between player/ennemy turn business logic
		OnNextAction();
	}

	#region Initialise battle things

	/// <summary>
	/// Must run before the first Update of a fight: Update indexes progress, monsterHP and the
	/// other arrays that InitializeMonster allocates here.
	/// </summary>
	public void StartBattle(bool boss)	// Is called at opening of battle window .:. see city navigation
	{
		_triggerEndBattle = false;

		// first fight of game -> save boss (index = 3)
		if (!Data.TutorialIndex[0] && !Data.TutorialPassed[0]) Data.TutorialIndex[3] = true;

		Data.OnBoss = boss;
		_currentBoss = 0;

		_monsterPercent = 1;

		//Turning off each flag indicating if an hero/monster already attacked
		foreach (Actor player in Data.Team) player.attacked = false;

		//Reinitialise monster slot for a new fight
		foreach (Transform monster in GameObject.Find("Monsters").transform)
		{
			// Each monster's own material goes with it.
			Destroy(monster.Find("Image").GetComponent<Image>().material);
			Destroy(monster.gameObject);
		}

		InitializeMonster(boss ? Data.Boss : Data.Monsters);

		nextActionPlayer = true;
		Data.OnBattleTurn = false;
		foreach (Transform child in actionsGroup.transform)
			child.GetComponent<Button>().interactable = true;

		// Greys out the cards of heroes already dead when the fight begins.
		ResumeAliveButton();
	}


	private void OnSpellAction(GenericBattleAction action, Actor user, Actor[] userTeam, Actor[] otherTeam)// function called for each action .:.played in battle window
	{
		action.SpellAction(user, userTeam, otherTeam); // .:. <GenericBattleAction> / <BattleAction sub spellbook> / <GenericTargetBattleAction>
		DisplayMessage(action.ToString());
	}

	private void OnPlayerAction(bool boss) //	Can be switch for multi-targetted spell desired _target.Length
	{
		if (!Data.Team[Data.INDEXATTACK].alive) return;
		// Random.Range with ints excludes the upper bound, so only spells 0 and 1 can be picked.
		OnSpellAction(Data.Team[Data.INDEXATTACK].spells[Random.Range(0, 2)], Data.Team[Data.INDEXATTACK], Data.Team, boss ? Data.Boss : Data.Monsters);
	}

	private void OnMonsterAction(bool boss)
	{
		//BOSS FIGHT
		if (boss)
		{
			if (!Data.Boss[0].alive) return;
			// Before tutorial index 0 is set the boss always casts spells[2]; afterwards it picks
			// from spells 0 to 2.
			AttackBattleAction bossSpell = Data.TutorialIndex[0] ? Data.Boss[0].spells[Random.Range(0, 3)] : Data.Boss[0].spells[2];
			OnSpellAction(bossSpell, Data.Boss[0], Data.Boss, Data.Team);

		}
		//MINION FIGHT
		else
		{
			if (!Data.Monsters[_currentMonster].alive) return;
			AttackBattleAction minionSpell = Data.Monsters[_currentMonster].spells[0];
			OnSpellAction(minionSpell, Data.Monsters[_currentMonster], Data.Monsters, Data.Team);
		}
	}

	// Calling next turn in time
	private void OnNextAction()
	{
		// Cleared first so the card interaction is locked while the coroutine plays the turn.
		nextActionPlayer = false;

		StartCoroutine(NextAction(0.6f));
	}

	private void LauchOnBattleOver()
	{
		// Snapshots the alive flags before the counts are overwritten; the end coroutine reads
		// only these snapshots.
		GameFcts.CheckBoolArray(Data.Team, out _allPlayersDead);
		GameFcts.CheckBoolArray(Data.OnBoss ? Data.Boss : Data.Monsters, out _allMonstersDead);
		_triggerEndBattle = true;
		// -1 keeps the "== 0" end test in Update false, so OnBattleOver starts only once per
		// fight.
		Data.MonstersAlive = -1;
		Data.PlayersAlive = -1;
		StartCoroutine(OnBattleOver());
	}

	private IEnumerator NextAction(float time)
	{
		yield return new WaitForSeconds(time);

		// Prevent user to click on player button and trough several clicked ahead
		if (nextActionPlayer) actionsGroup.SetActive(true);

		// Last player action has been done, wait for monsters turn to end, and next action : switch
		else
		{
			// Set back to true at the start of the sequence, so the frame after the coroutine ends
			// waits for a new click.
			nextActionPlayer = true;
			// Monster attack n°1
			if (Data.OnBoss) yield return ResumeMonsterTurn(_currentBoss, Data.Boss, 50);
			else yield return ResumeMonsterTurn(_currentMonster, Data.Monsters, 50);

			//Take care of DoT/HoT before player turn
			yield return new WaitForSeconds(ResumeDot(Data.Team, Data.DotValueEnnemies, Data.INDEXATTACK));
			yield return new WaitForSeconds(ResumeHot(Data.Team, Data.HotValueAllies, Data.INDEXATTACK));

			// Simulate player clicked action
			OnPlayerAction(Data.OnBoss);
			// A dead hero casts nothing, so no wait is added for its animation.
			yield return new WaitForSeconds(Data.Team[Data.INDEXATTACK].alive ? 2 : 0);

			// Then add 1 to iteration
			_iterationPlayer++;

			// Monster attack n°2
			if (Data.OnBoss) yield return ResumeMonsterTurn(_currentBoss, Data.Boss, 50);
			else yield return ResumeMonsterTurn(_currentMonster, Data.Monsters, 50);

			// If player attacked before all monsters -> end turn = must attack all monsters
			if (_iterationPlayer >= Data.PlayersAlive)
            {
				// Each ResumeMonsterTurn either returns at once or moves the index up by one, so
				// these loops always end.
				if (Data.OnBoss) while (_currentBoss < Data.Boss.Length) yield return ResumeMonsterTurn(_currentBoss, Data.Boss, 50);
				else while (_currentMonster < Data.Monsters.Length) yield return ResumeMonsterTurn(_currentMonster, Data.Monsters, 50);
				ResetTurn(Data.Team, Data.OnBoss ? Data.Boss : Data.Monsters);
			}

			// Allow Player to Spell
			foreach (Transform child in actionsGroup.transform) child.GetComponent<Button>().interactable = true;
		}
	}

	/// <summary>
	/// Plays at most one monster's turn. A roll of 0 to 100 at or below rngTreshold skips it and
	/// leaves the index unchanged; with 50 that is 51 of the 101 values.
	/// </summary>
	private IEnumerator ResumeMonsterTurn(int currentIndex, Actor[] Actors, int rngTreshold)
	{
		// throw a 0-100 dice in order to proc crit on monster attack +rngTreshold = less chance to proc -rngTreshold = more chance to proc crit
		int rng = Random.Range(0, 101);

		// If monster turn was before the last player turn (Tank check when slain 1st monster)
		if (currentIndex >= Actors.Length || rng <= rngTreshold) yield break;
		//Take care of DoT/HoT before monster turn
		yield return new WaitForSeconds(ResumeDot(Actors, Data.DotValueAllies, currentIndex));
		yield return new WaitForSeconds(ResumeHot(Actors, Data.HotValueEnnemies, currentIndex));

		//if DoT till Monster turn happend did not "slain" it
		if (currentIndex < Actors.Length) OnMonsterAction(Data.OnBoss);

		// Simulate monster(ABOVE) clicked action - ACTION ORDER - AND break before player turn
		currentIndex++;
		// The index is passed by value, so the field is moved on as well for the next call to see
		// the right monster.
		if (Data.OnBoss) _currentBoss++;
		else _currentMonster++;
		// currentIndex - 1 is the slot that just acted; the attacked flag blackens its Attacked
		// image in MonsterStat.
		Actors[currentIndex - 1].attacked = true;
		yield return new WaitForSeconds(Actors[currentIndex - 1].alive ? 2 : 0);   // 2 seconds to let monster's animation end
	}

	private static void UpdatePlayerStats()
	{
		((StatsWindow)manager.GetWindow((int)Windows.StatsWindow - 1)).UpdateStats();
	}

	private void UpdateMonsterLabel(bool boss)
	{
		MonsterStat(boss ? Data.Boss : Data.Monsters);
	}

	private void ResumeAliveButton()
	{
		int i = 0;
		foreach (Transform child in actionsGroup.transform)
		{
			// Relies on the children of actionsGroup being ordered like Data.Team, one button per
			// hero.
			if (!Data.Team[i].alive) child.GetComponent<ActionButton>().OnActionClickedDeath();
			i++;
		}
	}

	private IEnumerator OnBattleOver()
	{
        actionsGroup.SetActive(false);

		// Only the first three heroes go into the score, so Team must hold at least three. The
		// leading "LVL n" is the first number GameOverWindow later parses from it.
		Data.LastScore =
			$"LVL {Data.Level} : " +
			$"<color=#{ColorUtility.ToHtmlStringRGB(Data.Team[0].color)}>{Data.Team[0].name}</color> / " +
			$"<color=#{ColorUtility.ToHtmlStringRGB(Data.Team[1].color)}>{Data.Team[1].name}</color> / " +
			$"<color=#{ColorUtility.ToHtmlStringRGB(Data.Team[2].color)}>{Data.Team[2].name}</color>";

		_iterationPlayer = 0;

		// Reset Dot/HoT of monster
		if (Data.OnBoss)
		{
			Data.Boss[0].dot = false;
			Data.Boss[0].hot = false;
			Data.Boss[0].evasion = false;
		}
		else
		{
			foreach (Actor monster in Data.Monsters)
			{
				monster.dot = false;
				monster.hot = false;
				monster.evasion = false;
			}
		}
		//Reset DoT/HoT of players
		foreach (Actor player in Data.Team)
		{
			player.dot = false;
			player.hot = false;
			player.evasion = false;
		}
		// And reset each ActionButton to default grey color card after all actions resolved
		foreach (Transform child in actionsGroup.transform)
			child.GetComponent<ActionButton>().ResetActionButton();

		// Give user the cable to apprehend battle outcome
		yield return new WaitForSeconds(2);

		StartCoroutine(FindObjectOfType<AudioManager>().FadeOut("BATTLE", 1.5f));

		// Executing corresponding result message string
		string message1;
		// The loss message names only the first monster, even when several are left standing.
		if (Data.OnBoss) message1 = (GameFcts.AreAllTrue(_allMonstersDead) ? "Your team" : Data.Boss[0].name) + " has won the battle !";
		else message1 = (GameFcts.AreAllTrue(_allMonstersDead) ? "Your team" : Data.Monsters[0].name) + " has won the battle !";

		DisplayMessage(message1);
		yield return new WaitForSeconds(2);

		//advancement : level up, gold/xp winner / loser
		if (!GameFcts.AreAllTrue(_allPlayersDead))
		{
			StartCoroutine(FindObjectOfType<AudioManager>().FadeIn("VICTORY", 1.5f));

			if (Data.OnBoss)
			{
				// Save boss fight
				for (int i = 0; i < Data.MonstersName.Length; i++)
                {
					if (Data.Boss[0].name == Data.MonstersName[i]) Data.MonstersSlained[i]++;
                }

				// The bound is exclusive, so any hero can be picked. Boss wins give 2 levels,
				// minion wins give 1.
				int rng = Random.Range(0, Data.Team.Length);
				Data.Team[rng].IncreaseLevel(2, 3f, true);
				string sClass = $"<color=#{ColorUtility.ToHtmlStringRGB(Data.Team[rng].color)}>{Data.Team[rng].name}</color>";
				DisplayMessage($"{sClass} gained <color=orange>2 LVL</color> !");
				yield return new WaitForSeconds(2);
			}
			else
			{
				// Save minion fight
				foreach (Actor monster in Data.Monsters)
                {
					for (int i = 0; i < Data.MonstersName.Length; i++)
                    {
						if (monster.name == Data.MonstersName[i]) Data.MonstersSlained[i]++;
                    }
				}

				int rng = Random.Range(0, Data.Team.Length);
				string sClass = $"<color=#{ColorUtility.ToHtmlStringRGB(Data.Team[rng].color)}>{Data.Team[rng].name}</color>";
				Data.Team[rng].IncreaseLevel(1, 3f, true);
				DisplayMessage($"{sClass} gained <color=orange>1 LVL</color> !");
				yield return new WaitForSeconds(2);
			}

			// A boss win gives 0 or 1 gold and a minion win gives 0 to 2; no message is shown for
			// 0.
			int rngGold = Data.OnBoss ? Random.Range(0, 2) : Random.Range(0, 3);
			if (rngGold != 0)
			{
				Data.Golds += rngGold;
				DisplayMessage($"Your team gained <color=orange>{rngGold} G</color> !");
				yield return new WaitForSeconds(2);
			}
		}
		//Tutorial first fight pass
		else if (Data.TutorialIndex[0]) SaveLoad.Save();

		_battleEnd = true;
		yield return new WaitForSeconds(1.5f);
		Data.OnEvent = false;
		// Only a loss resets the speed button.
		if (GameFcts.AreAllTrue(_allPlayersDead)) GameObject.Find("SpeedButton").GetComponent<Speed>().ResetSpeedButton();

		if (battleOverCallBack != null)
			battleOverCallBack(!GameFcts.AreAllTrue(_allPlayersDead));

		// Reset music !
		FindObjectOfType<AudioManager>().FadeOutVictory();
	}

	private static void DisplayMessage(string text)
	{
		if (manager.Open((int)Windows.MessageWindow - 1, false) is MessageWindow messageWindow) messageWindow.text = text;
	}

	private void ResetTurn(Actor[] users, Actor[] targets)//attackReset
	{
		_iterationPlayer = 0;
		_currentMonster = 0;
		_currentBoss = 0;
		nextActionPlayer = true;

		// And reset each ActionButton to default grey color card after all actions resolved , keep dead button hilighted
		if (Data.OnBoss) foreach (Actor boss in Data.Boss) boss.attacked = false;
		else foreach (Actor minion in Data.Monsters) minion.attacked = false;

		// Buttons renamed "YOU_DIED" keep their dead look; every other card goes back to its
		// default.
		foreach (Transform child in actionsGroup.transform)
			if (child.GetComponent<Image>().name != "YOU_DIED")
				child.GetComponent<ActionButton>().ResetActionButton();

		// .:. reset player/ennemy evasion is set during animation of protect action
		foreach (Actor user in users) user.evasion = false;

		foreach (Actor target in targets) target.evasion = false;

		Data.OnBattleTurn = false;
		Data.AnyActionClicked = false;
	}

	//Called during animation if state of dead true
	private void DissolveMonster(Actor[] targets)
	{
		for (int i = 0; i < targets.Length; i++)
		{
			// The dissolve moves by Time.deltaTime each frame, so progress falls from 1 to 0 in
			// about one second and keeps falling below 0 after that.
			if (!targets[i].alive)
			{
				progress[i] -= Time.deltaTime;
				monsterImages[i].GetComponent<Image>().material.SetFloat("_Progress", progress[i]);
				monsterAttacked[i].GetComponent<Image>().material.SetFloat("_Progress", progress[i]);
				monsterHP[i].transform.Find("Background").GetComponent<Image>().material.SetFloat("_Progress", progress[i]);
				monsterHPTexts[i].GetComponent<Text>().text = string.Empty;
			}
		}
	}

	private void InitializeMonster(Actor[] targets)
	{
		// Every array is sized to this fight's target count; the later per-index loops assume
		// those counts still match.
		monsters = new GameObject[targets.Length];
		monsterImages = new GameObject[targets.Length];

		progress = new float[targets.Length];
		for (int i = 0; i < targets.Length; i++) progress[i] = 1;

		monsterHP = new GameObject[targets.Length];
		monsterHPTexts = new GameObject[targets.Length];
		monsterAttacked = new GameObject[targets.Length];

		for (int i = 0; i < targets.Length; i++)
		{
			for (int j = 0; j < Data.MonstersName.Length; j++)
			{
				// A monster slain 100 or more times in all is shown enhanced, with its
				// enhancedSprite.
				if (targets[i].name == Data.MonstersName[j]) targets[i].enhancedActor = Data.MonstersSlained[j] >= 100;
			}

			GameObject monster = Instantiate(monsterPrefab, Vector3.zero, Quaternion.identity);
			monster.transform.SetParent(GameObject.Find("Monsters").transform);
			monster.transform.localScale = Vector3.one;

			// A new material per monster, shared by its image, HP bar and Attacked overlay, so one
			// _Progress value dissolves only that monster.
			var monsterMaterial = new Material(monsterShader);

			monsters[i] = monster;

			//sprite
			monsterImages[i] = monster.transform.Find("Image").gameObject;
			monsterImages[i].GetComponent<Image>().sprite = targets[i].enhancedActor ? targets[i].enhancedSprite : targets[i].sprite;
			monsterImages[i].GetComponent<RectTransform>().localScale = Vector3.one;
			monsterImages[i].GetComponent<Image>().material = monsterMaterial;

			//Health
			monsterHP[i] = monster.transform.Find("HP").gameObject;
			monsterHP[i].GetComponent<Slider>().value = (float)targets[i].health / targets[i].maxHealth;
			monsterHP[i].transform.Find("Background").GetComponent<Image>().material = monsterMaterial;

			//HealthText
			monsterHPTexts[i] = monster.transform.Find("HPText").gameObject;
			monsterHPTexts[i].GetComponent<Text>().text = $"{targets[i].health}";

			//Attacked
			monsterAttacked[i] = monster.transform.Find("Attacked").gameObject;
			monsterAttacked[i].GetComponent<Image>().material = monsterMaterial;

			//Attributes
			targets[i].g0 = monsters[i];
		}

		foreach (Actor monster in targets)
		{
			// Monsters scale with the team level. ResetHealth runs afterwards so they start each
			// fight at full health.
			monster.IncreaseLevel(Data.Level, _monsterPercent, false);
			monster.ResetHealth();
		}

		// Sets the horizontal layout for 1 to 3 monsters; any other count keeps the prefab's
		// default position.
		switch (targets.Length)
		{
			case 1:
				{
					monsters[0].GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -35);
				}
				break;
			case 2:
				{
					monsters[0].GetComponent<RectTransform>().anchoredPosition = new Vector3(-40, -35);
					monsters[1].GetComponent<RectTransform>().anchoredPosition = new Vector3(40, -35);
				}
				break;
			case 3:
				{
					monsters[0].GetComponent<RectTransform>().anchoredPosition = new Vector3(-70, -35);
					monsters[1].GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -35);
					monsters[2].GetComponent<RectTransform>().anchoredPosition = new Vector3(70, -35);
				}
				break;
		}
	}

	private float ResumeDot(Actor[] targets, int dataDotValue, int specificIndex)
	{
		// Returns the wait in seconds: 2 after a tick and its message, 0 when nothing happened, so
		// callers can yield on it.
		if (!targets[specificIndex].dot || !targets[specificIndex].alive) return 0;

		targets[specificIndex].DecreaseHealth(dataDotValue);
		DisplayMessage($"<color=#{ColorUtility.ToHtmlStringRGBA(targets[specificIndex].color)}>{targets[specificIndex].name}</color> is hurt by <color=red>{dataDotValue}</color> !");
		return 2;
	}

	private float ResumeHot(Actor[] targets, int dataHotValue, int specificIndex)
	{
		if (!targets[specificIndex].hot || !targets[specificIndex].alive) return 0;

		targets[specificIndex].IncreaseHealth(dataHotValue);
		DisplayMessage($"<color=#{ColorUtility.ToHtmlStringRGBA(targets[specificIndex].color)}>{targets[specificIndex].name}</color> restored <color=green>{dataHotValue}</color> HP !");
		return 2;
	}

	private void MonsterStat(Actor[] targets)
	{
		for (int i = 0; i < targets.Length; i++)
		{
			if (targets[i].health <= 0) monsterHP[i].GetComponent<Slider>().value = 0;
			else monsterHP[i].GetComponent<Slider>().value = Mathf.Lerp(monsterHP[i].GetComponent<Slider>().value, (float)targets[i].health / targets[i].maxHealth, Time.deltaTime * 2);
			monsterHPTexts[i].GetComponent<Text>().text = $"{targets[i].health:N00}";
			monsters[i].transform.Find("DoT").gameObject.SetActive(targets[i].dot && targets[i].alive);
			monsters[i].transform.Find("HoT").gameObject.SetActive(targets[i].hot && targets[i].alive);
			monsterAttacked[i].GetComponent<Image>().color = targets[i].attacked ? Color.black : Color.white;
		}
	}

	#endregion

}
