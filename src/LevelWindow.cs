/*
 * Builds and shows the card hand for each new level. Open raises Data.Level, picks a slot count,
 * instantiates event cards under hand and, outside the tutorial, saves team progress. Each frame
 * Update copies the hand's children into Data.Hand, so their current order is what later windows
 * read, and DetectClick swaps the first two cards flagged in Data.HandClicked. While _triggerOnce
 * is false the screen cutoff value is driven toward zero. Once Launch is called, a one-second
 * transition plays before the game window's StartMap takes over.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Random = UnityEngine.Random;
using System.Linq;
using System.Text;

/// <summary>
/// Level window is displayed when player reaches some progress in the game
/// Shows player level value.
/// </summary>
public class LevelWindow : GenericWindow
{
    private float _time = 0;
    /// <summary>
    /// Becomes true once the cutoff reaches zero, which stops Update calling Transition until the
    /// next Open.
    /// </summary>
    private bool _triggerOnce = false;

    public Text levelText;

    private int oldIndex = 0;
    private int newIndex = 0;

    private bool _onLaunch = false;

    [SerializeField]
    private GameObject[] _eventsPrefab;

	public GameObject hand;

	/// <summary>
	/// Also bounds the loop in Update that refreshes Data.Hand, so it has to match the hand's child
	/// count.
	/// </summary>
	private int _numberOfSlots = 6;

    public GameObject FirstHand;

    /// <summary>
    /// Set once the tutorial's slot 2 has been clicked; after that the FirstHand pointer stays
    /// hidden.
    /// </summary>
    private bool _swaped = false;

    /// <summary>
    /// Moves Data.CutoffValue by 1.5 per second, toward 0 when on is true and toward 1 otherwise,
    /// then pushes it to the "_Cutoff" float of the main camera's SimpleBlit material. Starting
    /// from 1, it reaches 0 in about 0.67 s, and _triggerOnce is set then.
    /// </summary>
    private void Transition(bool on)
    {
        if (on)
        {
            if (Data.CutoffValue > 0)
            {
                Data.CutoffValue -= Time.deltaTime * 1.5f;
            }
            else
            {
                _triggerOnce = true;
            }
        }
        else
        {
            if (Data.CutoffValue < 1)
            {
                Data.CutoffValue += Time.deltaTime * 1.5f;
            }
        }
        Camera.main.GetComponent<SimpleBlit>().TransitionMaterial.SetFloat("_Cutoff", Data.CutoffValue);
    }

    public override void Open()
    {
        base.Open();
        Data.DeployedGold = false;
        StartCoroutine(FindObjectOfType<AudioManager>().FadeIn("EVENTS", 1));
        GameFcts.CardInteraction(true);
        // Old cards are cleared before the new hand is sized and built.
        Reset();
        IncrementLevel(Data.TutorialIndex[0]);
        CreateHand(Data.TutorialIndex[0]);
    }

    public void Reset()
    {
        _time = 0;
		foreach (Transform child in hand.transform)
		{
			Destroy(child.gameObject);
		}
	}

    private void IncrementLevel(bool tutorialDone)
    {
        Data.Level += 1;
        _triggerOnce = false;
        _onLaunch = false;

        if (tutorialDone)
        {
            if (Data.Continue)
            {
                // A resumed game restores the saved hand size instead of drawing a new one.
                Data.NumberOfSlots = Data.SerializableHand.Length;
            }
            else
            {
                // Integer Random.Range excludes the maximum, so the hand holds 2 to slotLimit - 1
                // cards. At level 5 that is 2 to 4, from level 7 on it is 2 to 5, and at level 2
                // both bounds are 2, so the result is 2.
                int slotLimit = (Data.Level < 7) ? Data.Level : 6;
                Data.NumberOfSlots = UnityEngine.Random.Range(2, slotLimit);
            }
        }
        else
        {
            // The tutorial hand has a fixed four slots, which CreateHand fills with prefabs 0 to 3
            // in order.
            Data.NumberOfSlots = 4;
            Data.TutorialIndex[1] = true;
        }
        Data.HandClicked = new bool[Data.NumberOfSlots];

    }

    public void Launch()
    {
        _onLaunch = true;
    }

    private void CreateHand(bool tutorialDone)
    {
        if (tutorialDone)
        {
            if (Data.Continue)
            {
                _numberOfSlots = Data.NumberOfSlots;
                Data.Hand = new Transform[_numberOfSlots];
                for (int i = 0; i < _numberOfSlots; i++)
                {
                    // Each saved card is rebuilt from its stored prefab index. Continue is then
                    // cleared, so the next level draws a fresh hand.
                    HandBuilderTutorial(GameObject.Find("Hand"), Data.SerializableHand[i]);
                }
                Data.Continue = false;
            }
            else
            {
                _numberOfSlots = Data.NumberOfSlots;
                Data.Hand = new Transform[_numberOfSlots];
                Data.SerializableHand = new int[_numberOfSlots];
                for (int i = 0; i < _numberOfSlots; i++)
                {
                    HandBuilder(GameObject.Find("Hand"), i);
                }
            }

            SaveLevelState();
            
        }
        else
        {
            _numberOfSlots = Data.NumberOfSlots;
            Data.Hand = new Transform[_numberOfSlots];
            for (int i = 0; i < _numberOfSlots; i++)
            {
                HandBuilderTutorial(GameObject.Find("Hand"), i);
            }
        }

        
        return;
    }

    private void HandBuilder(GameObject parent, int indexForHandSave)
    {
        int numberOfEvents = 4;
        // Picks one of the first four prefabs and records its index in SerializableHand, so a
        // continued game can rebuild the same card.
        int randomIndex = UnityEngine.Random.Range(0, numberOfEvents);
        GameObject newGameObject = _eventsPrefab[randomIndex];

        Data.SerializableHand[indexForHandSave] = randomIndex;
        
        GameObject gameObject = Instantiate(newGameObject, Vector3.zero, Quaternion.identity);
        // The prefab name is kept without Unity's "(Clone)" suffix because MapWindow chooses each
        // event by matching this name.
        gameObject.name = newGameObject.name;
        gameObject.transform.SetParent(parent.transform);
        gameObject.transform.localScale = Vector3.one;

        return;
    }

    /// <summary>
    /// Used for the tutorial, where index is the slot, and for restoring a saved hand, where index
    /// is the stored prefab index.
    /// </summary>
    private void HandBuilderTutorial(GameObject parent, int index)
    {

        GameObject newGameObject = _eventsPrefab[index];

        GameObject gameObject = Instantiate(newGameObject, Vector3.zero, Quaternion.identity);
        gameObject.name = newGameObject.name;
        gameObject.transform.SetParent(parent.transform);
        gameObject.transform.localScale = Vector3.one;

        return;
    }

    // Update is called once per frame

    void Update()
    {
        // Shown while the tutorial and TutorialIndex[2] are unset and no swap has been made. The
        // pointer moves to x = 28 once slot 0 is clicked and is retired once slot 2 is clicked.
        if (!Data.TutorialIndex[0]  && !Data.TutorialIndex[2] && !_swaped)
        {
            FirstHand.SetActive(true);
            if (Data.HandClicked[0])
            {
                FirstHand.GetComponent<RectTransform>().localPosition = new Vector3(28, 0, 0);
            }
            if (Data.HandClicked[2])
            {
                _swaped = true;
            }
        }
        else
        {
            FirstHand.SetActive(false);
        }

        UpdatePlayerStats();
        UpdateTexts();

        for (int i = 0; i < _numberOfSlots; i++)
        {
            Data.Hand[i] = hand.transform.GetChild(i);
        }

        DetectClick();

        if (!_triggerOnce)
        {
            // This always passes true, so it only drives the cutoff down toward zero.
            Transition(!_triggerOnce);
        }

        if (!_onLaunch)
        {
            return;
        }

        _time += Time.deltaTime;

        // For the first second after Launch the shared transition runs. After that the flag is
        // cleared and the map is started once.
        if (_time < 1f)
        {
            GameFcts.Transition(false);
        }
        else
        {
            _onLaunch = false;
            ((GameWindow)manager.GetWindow((int)Windows.GameWindow - 1)).StartMap();
        }

    }

    private void UpdateTexts()
    {
        var sb = new StringBuilder();
        sb.Append(Data.Level);
        levelText.text = sb.ToString();
    }

    
    private static void UpdatePlayerStats()
    {
        ((StatsWindow)manager.GetWindow((int)Windows.StatsWindow - 1)).UpdateStats();
    }

    private static void DisplayMessage(string text)
    {
        MessageWindow messageWindow = manager.Open((int)Windows.MessageWindow - 1, false) as MessageWindow;
        if (messageWindow != null) messageWindow.text = text;
    }

    void DetectClick()
    {
        // The first set flag becomes oldIndex and the second newIndex, so oldIndex is always the
        // lower index when SwapEvent runs.
        var count = 0;

        oldIndex = 0;
        newIndex = 0;

        for (var i = 0; i < Data.HandClicked.Length; i++)
        {
            if (!Data.HandClicked[i]) continue;
            count++;

            if (count == 1)
            {
                oldIndex = i;
            }
            if (count == 2)
            {
                Data.Swaping = true;
                newIndex = i;
                SwapEvent(oldIndex, newIndex);                           // Change the position of the Event

            }

        }
    }

    /// <summary>
    /// Relies on a &lt; b. With children A,B,C,D, a = 1 and b = 3, moving B to index 3 gives
    /// A,C,D,B and shifts D down to b - 1. Moving that child to index 1 gives A,D,C,B, so B and D
    /// have traded places.
    /// </summary>
    void SwapEvent(int a, int b)
    {
        hand.transform.GetChild(a).SetSiblingIndex(b);
        hand.transform.GetChild(b - 1).SetSiblingIndex(a);

        Data.HandClicked[a] = false;
        Data.HandClicked[b] = false;
        FindObjectOfType<AudioManager>().Play("Event_Slide");
        Data.Swaping = false;
    }

    private void SaveLevelState()
    {
        // A saved template's level is raised to a team member's level when their names match, and
        // is never lowered.
        foreach (Actor member in Data.Team)
        {
            for (int i = 0; i < Data.SerializablePlayerTemplate.Length; i++)
            {
                if (member.name == Data.SerializablePlayerTemplate[i].name)
                {
                    if (Data.SerializablePlayerTemplate[i].level < member.level)
                    {
                        Data.SerializablePlayerTemplate[i].level = member.level;
                    }
                }
            }
        }

        // Copies stats by position, so SerializableTeam needs at least as many entries as Team.
        for (int p = 0; p < Data.Team.Length; p++)
        {
            Data.SerializableTeam[p].name = Data.Team[p].name;
            Data.SerializableTeam[p].level = Data.Team[p].level;
            Data.SerializableTeam[p].health = Data.Team[p].health;
            Data.SerializableTeam[p].maxHealth = Data.Team[p].maxHealth;
            Data.SerializableTeam[p].attack = Data.Team[p].attack;
        }

        SaveLoad.Save();
    }

}
