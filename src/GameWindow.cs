using UnityEngine;
using UnityEngine.UI;


 /// <summary>
 /// Drives the run: fills Data on first launch, builds the team, and opens each event window
 /// through the manager. Event windows report back through their callbacks.
 /// </summary>
 public class GameWindow : GenericWindow 
{
    // Used to launch the game once, on the first Update call.
	private bool _trigger;


	// Use to create all types of characters at runtime from the different types we've created.
	private Actor[] playerTemplate;
    private Actor[] monsterTemplate;
    private Actor[] bossTemplate;	



	// BattleWindow, LevelWindow, MapWindow, StatsWindow are used to take back the script inside
	// face of GAMEObjects.
	private BattleWindow _battleWindow;
	private InnWindow _innWindow;
	private TreasureWindow _treasureWindow;
    private TrapWindow _trapWindow;
    private LevelWindow _levelWindow;
    private MapWindow _mapWindow;
    private StatsWindow _statsWindow;



	// Call the Manager
 	private static WindowManager windowManager
	{
		get { return GenericWindow.manager; }
	}



    // Get all Saveable Data
    // If no save has been found...
    // We set all Bool at false until unlocked
    // The Barbarian, Bard, Buffoon etc...
	private void Continue()
	{
        // Cleared on every launch, whether or not a save exists.
        Data.TriggerOnceCurrentGolds = false;
        if (!Data.SaveFound)
        {            
            Data.Level = 0;
            Data.BestScore = string.Empty;

            // Each class has three unlock flags. Only the first starts unlocked.
            Data.BarbarianUnlock = new bool[3] { true, false, false };
            Data.BardUnlock = new bool[3] { true, false, false };
            Data.BuffoonUnlock = new bool[3] { true, false, false };
            Data.CrookUnlock = new bool[3] { true, false, false };
            Data.DogUnlock = new bool[3] { true, false, false };
            Data.MageUnlock = new bool[3] { true, false, false };
            Data.PaladinUnlock = new bool[3] { true, false, false };
            Data.PlagueUnlock = new bool[3] { true, false, false };
            Data.PriestUnlock = new bool[3] { true, false, false };
            Data.RogueUnlock = new bool[3] { true, false, false };
            Data.SaboteurUnlock = new bool[3] { true, false, false };
            Data.VampireUnlock = new bool[3] { true, false, false };
            Data.WarriorUnlock = new bool[3] { true, false, false };

            // These hold the same array objects as the per-class fields, not copies, so a flag set
            // through either is seen by both.
            Data.UnlockClass = new bool[13][]
            {
                Data.BarbarianUnlock, Data.BardUnlock, Data.BuffoonUnlock, Data.CrookUnlock, Data.DogUnlock,
                Data.MageUnlock, Data.PaladinUnlock, Data.PlagueUnlock, Data.PriestUnlock, Data.RogueUnlock, Data.SaboteurUnlock, Data.VampireUnlock, Data.WarriorUnlock
            };

            // Only background 0 starts unlocked out of the 14.
            Data.UnlockBackgrounds = new bool[14];
            Data.UnlockBackgrounds[0] = true;

            // Indexed like playerTemplate. CreatePlayer and InnWindow read
            // SkinClass[hero][SelectedSkin[hero]], so 0 selects each class's first skin.
            Data.SelectedSkin = new int[playerTemplate.Length];
            for (int s = 0; s < playerTemplate.Length; s++)
            {
                Data.SelectedSkin[s] = 0;
            }

            Data.SelectedBackground = new int[playerTemplate.Length];
            for (int s = 0; s < playerTemplate.Length; s++)
            {
                Data.SelectedBackground[s] = 0;
            }

            Data.SerializablePlayerTemplate = new SerializableActor[playerTemplate.Length];
            for (int i = 0; i < playerTemplate.Length; i++)
            {
                Data.SerializablePlayerTemplate[i] = new SerializableActor
                {
                    name = playerTemplate[i].name,
                    enhancedActor = playerTemplate[i].enhancedActor,
                    level = playerTemplate[i].level,
                    health = playerTemplate[i].health,
                    maxHealth = playerTemplate[i].maxHealth,
                    attack = playerTemplate[i].attack
                };
            }

            // Three empty slots, so CreatePlayer's name lookup never meets a null entry.
            Data.SerializableTeam = new SerializableActor[3];
            for (int i = 0; i < 3; i++)
            {
                Data.SerializableTeam[i] = new SerializableActor();
            }

        }

        // Get all Saveable Data
        if (Data.SaveFound)
        {
            SaveLoad.Load();
        }

        // If the game is mid level, then we decrease it to 1
        // This way player's team's levels won't be incremented
        // Giving the final level to be 11 instead of 10.
        // Also, set Continue to true.
        if (Data.Level != 0)
        {
            Data.Level--;
            // Makes CreatePlayer rebuild the saved team instead of rolling a random one.
            Data.Continue = true;
        }

        // Load Characters
        for (int i = 0; i < playerTemplate.Length; i ++ )
        {
            // Names always come from the templates, even after a load. The team is matched back to
            // templates by these names.
            Data.SerializablePlayerTemplate[i].name = playerTemplate[i].name;
        }

        // Load the levels and enhancements from the save, or reset the levels
        for (int i = 0; i < playerTemplate.Length; i++)
        {
            if (Data.SaveFound)
            {
                // Saved level and enhancement replace the template values. CreatePlayer later uses
                // this level as the target for random heroes.
                playerTemplate[i].level = Data.SerializablePlayerTemplate[i].level;
                playerTemplate[i].enhancedActor = Data.SerializablePlayerTemplate[i].enhancedActor;
            }
            else
            {
                Data.SerializablePlayerTemplate[i].level = 1;
                playerTemplate[i].level = 1;
            }
        }

        // Monster and boss names, and slain counters when there is no save
        int monsterCount = monsterTemplate.Length + bossTemplate.Length;
        // Monsters take the first slots and bosses follow. With 10 monsters and 3 bosses, the
        // bosses are at 10, 11 and 12. MonstersSlained uses the same indexing.
        Data.MonstersName = new string[monsterCount];
        if (!Data.SaveFound)
        {
            // Reset only without a save, so loaded counters keep their slain totals.
            Data.MonstersSlained = new int[monsterCount];
            for (int m = 0; m < monsterCount; m++)
            {
                Data.MonstersSlained[m] = 0;
            }
        }

        for (int m = 0; m < monsterTemplate.Length; m++)
        {
            Data.MonstersName[m] = monsterTemplate[m].name;
        }

        int bossIndex = 0;
        for (int m = monsterTemplate.Length; m < monsterCount; m++)
        {
            Data.MonstersName[m] = bossTemplate[bossIndex].name;
            bossIndex++;
        }
	}




    // Create all base characters, then a team
    // If the data trigger has gone true (LoadSave loads the save)
    // Then it will create the team depeding on the save. If not...
    // It will create a random team.
	private void CreatePlayer(bool tutorialDone)
	{
        if (tutorialDone)
        {
            Data.Team = new Actor[3];            

            if (Data.Continue)
            {
                for (int i = 0; i < Data.Team.Length; i++)
                {
                    // Stays 0 when no template name matches, so an unknown saved name becomes
                    // template 0. If names repeat, the last match wins.
                    int heroNb = 0;
                    for (int bc = 0; bc < Data.SerializablePlayerTemplate.Length; bc++)
                    {
                        if (Data.SerializableTeam[i].name == Data.SerializablePlayerTemplate[bc].name)
                        {
                            heroNb = bc;
                        }
                    }

                    // The clone gives class data and sprites; the saved stats then override the
                    // template's.
                    Data.Team[i] = playerTemplate[heroNb].Clone<Actor>();
                    Data.Team[i].enhancedActor = Data.SerializableTeam[i].enhancedActor;
                    Data.Team[i].level = Data.SerializableTeam[i].level;
                    Data.Team[i].health = Data.SerializableTeam[i].health;
                    Data.Team[i].maxHealth = Data.SerializableTeam[i].maxHealth;
                    Data.Team[i].attack = Data.SerializableTeam[i].attack;
                    // Sprites are looked up by template index, not team slot.
                    Data.Team[i].sprite = Data.SkinClass[heroNb][Data.SelectedSkin[heroNb]];
                    Data.Team[i].enhancedSprite = Data.SkinBackground[Data.SelectedBackground[heroNb]];

                }
            }
            else
            {
                for (int i = 0; i < Data.Team.Length; i++)
                {
                    // Each random hero is raised to the level saved for its class.
                    int heroNb = Random.Range(0, playerTemplate.Length);
                    Data.Team[i] = playerTemplate[heroNb].Clone<Actor>();
                    Data.Team[i].ResetHealth();
                    // The template level is the target. The hero restarts at 1 and gains levels
                    // one by one so its stats grow as in play. Level 4 means three IncreaseLevel
                    // calls.
                    Data.LevelToGo = Data.Team[i].level;
                    Data.Team[i].level = 1;
                    for (int il = 0; il < Data.LevelToGo - 1; il++)
                    {
                        Data.Team[i].IncreaseLevel(1, 3, false);
                        Data.Team[i].ResetHealth();

                    }

                    Data.Team[i].sprite = Data.SkinClass[heroNb][Data.SelectedSkin[heroNb]];
                    Data.Team[i].enhancedSprite = Data.SkinBackground[Data.SelectedBackground[heroNb]];

                }
            }                                               
        }
        // Tutorial only
        else
        {
            Data.Team = new Actor[3];
            // The tutorial team uses fixed template indices, so playerTemplate needs at least 13
            // entries.
            Data.Team[0] = playerTemplate[12].Clone<Actor>();
            Data.Team[1] = playerTemplate[5].Clone<Actor>();
            Data.Team[2] = playerTemplate[8].Clone<Actor>();

            foreach (Actor player in Data.Team)
            {
                player.ResetHealth();
                player.level = 1;
            }
        }

        // Opened after the team exists so UpdateStats shows the new members.
        _statsWindow = windowManager.Open((int)Windows.StatsWindow - 1) as StatsWindow;
 
        if (_statsWindow != null)
	        _statsWindow.UpdateStats();
	}




	/// <summary>
	/// Templates are cached here, before the first Update launches the game.
	/// </summary>
	private void Start()
	{
		_trigger = true;
        playerTemplate = GameObject.Find("Canvas").GetComponent<Templates>().playerTemplate;
        monsterTemplate = GameObject.Find("Canvas").GetComponent<Templates>().monsterTemplate;
        bossTemplate = GameObject.Find("Canvas").GetComponent<Templates>().bossTemplate;
	}




    // CreatePlayer is called after Continue
    // Even if there's no save file. In that case, it's a random team that is created
    // StartLevel relaunch a Level
    private void LaunchStart()
    {
        // The order matters: Continue fills Data before CreatePlayer reads it. TutorialIndex[0] is
        // passed as tutorialDone.
        Continue();
        CreatePlayer(Data.TutorialIndex[0]);
        StartLevel();
    }




    // Called only the start of the game
	private void Restart(bool trigger)
	{
		// Runs LaunchStart once per raised trigger. BattleOver and TrapOver raise it again on a
		// defeat.
		if (!trigger) return;
		_trigger = false;

		LaunchStart();
	}




    // Launches the game when the trigger is set
	private void Update()
	{
        Restart(_trigger);
	}




    // Called at the start of a Level after all other windows are close
    // Return to the Level Window which trigger the map, the battle, etc
    public void StartLevel()
    {
        _levelWindow = windowManager.Open((int)Windows.LevelWindow - 1) as LevelWindow;
    }




    // Called when going to a new Level
    public void EndLevel()
    {
        _levelWindow.Close();
    }




    // Call the map script from a prefab in the windows folder
    public void StartMap()
    {
        _mapWindow = windowManager.Open((int)Windows.MapWindow - 1) as MapWindow;
    }




    // Called when going to the battle
    public void EndMap()
    {
        _mapWindow.Close();
    }




    // Call the treasure script from a prefab in the windows folder
    public void StartTreasure()
    {
        _treasureWindow = windowManager.Open((int)Windows.TreasureWindow - 1) as TreasureWindow; // From WindowManager script
        _treasureWindow.treasureOverCallBack += TreasureOver; // CallBack
        _treasureWindow.StartTreasure();
    }




    // Called when the treasure is over
    private void EndTreasure()
    {
        _treasureWindow.Close();
    }




    // Call the trap script from a prefab in the windows folder
    public void StartTrap()
    {
        _trapWindow = windowManager.Open((int)Windows.TrapWindow - 1) as TrapWindow;
        _trapWindow.trapOverCallBack += TrapOver;
        _trapWindow.StartTrap();
    }




    // Called when the trap is over
    private void EndTrap()
    {
        _trapWindow.Close();
    }




    // Call the inn script from a prefab in the windows folder
    public void StartInn()
    {
        _innWindow = windowManager.Open((int)Windows.InnWindow - 1) as InnWindow; // From WindowManager script
        _innWindow.innOverCallBack += InnOver; // CallBack
        _innWindow.StartInn();
    }




    // Called when the inn is over
    private void EndInn()
    {
        _innWindow.Close();
    }




    // Call the battle script from a prefab in the windows folder
    public void StartBattle(bool boss, bool tutorialDone)
	{
		 // Set before the battle window opens so it can read which fight this is.
		 Data.OnBoss = boss;

        if (tutorialDone)
        {
            if (boss)
            {
                Data.Boss = new Actor[1];
                int bossNb = Random.Range(0, bossTemplate.Length);
                Data.Boss[0] = bossTemplate[bossNb].Clone<Actor>();
                Data.Boss[0].ResetHealth();
            }
            else
            {
                // The integer upper bound is exclusive, so a fight has 1 to 3 monsters.
                int numberMonster = Random.Range(1, 4);
                Data.Monsters = new Actor[numberMonster];
                for (int i = 0; i < numberMonster; i++)
                {
                    int monsterNb = Random.Range(0, monsterTemplate.Length);
                    Data.Monsters[i] = monsterTemplate[monsterNb].Clone<Actor>();
                    Data.Monsters[i].ResetHealth();
                }
            }            
        }
        else
        {
            if (boss)
            {
                Data.Boss = new Actor[1];
                // The tutorial always uses boss 0 and monster 1.
                Data.Boss[0] = bossTemplate[0].Clone<Actor>();
                Data.Boss[0].ResetHealth();
            }
            else
            {
                Data.Monsters = new Actor[1];
                Data.Monsters[0] = monsterTemplate[1].Clone<Actor>();
                Data.Monsters[0].ResetHealth();
            }
        }        

        _battleWindow = windowManager.Open((int)Windows.BattleWindow - 1) as BattleWindow; // From WindowManager script
		_battleWindow.battleOverCallBack += BattleOver; // CallBack
		_battleWindow.StartBattle(boss);
	}




    // Called when the battle is over
	private void EndBattle()
	{
		_battleWindow.Close();
	}




    // Get the boolon from the Battle_Script and let's set it at the best place for a proper win or defeat management
	private void BattleOver(bool playerWin)
	{
		EndBattle();
		if (playerWin) return;

		// After a defeat, the next Update relaunches: it reloads Data and rebuilds the team.
		_trigger = true;
        OnNextWindow((int)Windows.GameOverWindow - 1);
	}




    // Manage the end of an inn.
    private void InnOver()
    {
        EndInn();
    }




    // Manage the end of a treasure
    private void TreasureOver()
    {
        EndTreasure();
    }




    // Get the boolean from the Trap script then manage it
    private void TrapOver(bool playerWin)
    {
        EndTrap();
        if (playerWin) return;

        _trigger = true;
        OnNextWindow((int)Windows.GameOverWindow - 1);
    }




}
