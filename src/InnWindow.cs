/*
 * Runs an inn event in which part of the team is replaced and everyone is healed. StartInn picks
 * the three card slots in random order, records their rest and lowered positions, and waits. One
 * of the Bed methods then takes the gold cost and records the choice, which starts the timed
 * sequence in Update. That sequence shows messages, slides the chosen cards down and back, and
 * calls INN once to replace 3, 2 or 1 members. At the end it fires innOverCallBack through a
 * coroutine. The fields shared with the static helpers are static, so INN can read the choice and
 * the slots.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
 
public class InnWindow : GenericWindow
{
    #region VARIABLES

    // Random card indexes and the random new characters' indexes
    private static int rng;
    private static int rng2;
    private static int rng3;
    /// <summary>
    /// Template indexes of the replacement heroes, which also select their skin and background.
    /// </summary>
    private static int newRNG;
    private static int newRNG2;
    private static int newRNG3;


    
    // the CallBack delegete
	public delegate void InnOver ();
    /// <summary>
    /// Invoked once, at the end of the sequence. GameWindow adds its InnOver handler each time it
    /// starts an inn.
    /// </summary>
    public InnOver innOverCallBack;
    // Fake coil
    public GameObject INNCoil;




    // Inn CallBack specific variables
	private bool _chooseMade;
    /// <summary>
    /// Records the choice. 0 is the free bed and replaces all three members. 1 costs one gold and
    /// replaces slots rng and rng2. 2 costs two gold and replaces slot rng only.
    /// </summary>
    private static int _chooseIndex;
    private GameObject _card;
    private GameObject _card2;
    private GameObject _card3;
   
    // Time variable for message aparitions
    private float _time;
    // A bool so the new characters are generated only once
    private bool _onceTrigger;
    // A bool so the sound event triggers at the right time
    private bool _onceTriggerSound;
    // A bool so the inn ends only once
    private bool _innOver;

    // Card animation
    private Vector2 _originalPosition;
    private Vector2 _targetPosition;
    private Vector2 _originalPosition2;
    private Vector2 _targetPosition2;
    private Vector2 _originalPosition3;
    private Vector2 _targetPosition3;

    #endregion




	#region STARTUP FUNCTIONS

    // Called when the inn starts
	public void StartInn ()
	{
        // While TutorialIndex[0] is false, which GameWindow also passes on as tutorialDone,
        // tutorial step 4 is flagged.
        if (!Data.TutorialIndex[0])
        {
            Data.TutorialIndex[4] = true;
        }

		// The window object is reused between inns, so every per-visit flag and the timer must be
		// reset here or the next inn would skip its sequence.
		_time = 0f;
		_onceTrigger = false;
        _onceTriggerSound = false;
        _innOver = false;
        _chooseMade = false;
        // Fake coil
        INNCoil.SetActive(true);
        Data.DeployedGold = true;
        
        // Choosing by rejection always yields a permutation of 0, 1 and 2. For example, if rng is
        // 2, rng2 is redrawn until it is 0 or 1, say 0, and rng3 can then only be 1.
        // GameObject.Find only returns active objects, so Card_0 to Card_2 must be active in the
        // scene.
        rng = Random.Range(0, 3);
        string card = "Card_" + rng;
        _card = GameObject.Find(card);

        rng2 = Random.Range(0, 3);
        while (rng2 == rng)
        {
            rng2 = Random.Range(0, 3);
        }
        string card2 = "Card_" + rng2;
        _card2 = GameObject.Find(card2);

        rng3 = Random.Range(0, 3);
        while (rng3 == rng || rng3 == rng2)
        {
            rng3 = Random.Range(0, 3);
        }
        string card3 = "Card_" + rng3;
        _card3 = GameObject.Find(card3);
        

        // For the animation
        _originalPosition = _card.GetComponent<RectTransform>().anchoredPosition;
        // Each lowered position is 60 units below the card's rest position. The animations move
        // between these two points.
        _targetPosition = new Vector2(_originalPosition.x, _originalPosition.y - 60);

        _originalPosition2 = _card2.GetComponent<RectTransform>().anchoredPosition;
        _targetPosition2 = new Vector2(_originalPosition2.x, _originalPosition2.y - 60);

        _originalPosition3 = _card3.GetComponent<RectTransform>().anchoredPosition;
        _targetPosition3 = new Vector2(_originalPosition3.x, _originalPosition3.y - 60);

        GameFcts.CardInteraction(false);

        FindObjectOfType<AudioManager>().Play("WAITING");
	}




	private void Update ()
	{
        // Until a bed is clicked nothing advances, and _time stays at 0. The timeline therefore
        // starts from the frame of the click.
        if (!_chooseMade) // Waiting
		{
            GameFcts.Transition(true);
		}
		else // Play the inn sequence once a choice is made
		{
            // Stats are refreshed every frame of the sequence, so the replacements and healing
            // done by INN appear at once.
            UpdatePlayerStats();
            _time += Time.deltaTime;
            // Timeline after the choice, in seconds: 0–2 intro message, 2–4 cards slide down with
            // the leave message, 4–6 replacement once as the cards slide back, 6–6.5 join message,
            // 6.5–8 hold, 8–9 fade out, then the callback.
            if (_time < 2f) // Transition before message appears
			{
                DisplayMessage("An INN over here !");                
			}
            else if (_time < 4f) // Message appears
            {
                // This flag plays each footstep sound only on the first frame of its phase. The
                // next phase clears it so the entering footstep can play.
                if (!_onceTriggerSound)
                {
                    FindObjectOfType<AudioManager>().Play("FootStep_Out");
                }
                _onceTriggerSound = true;
                // The cards moved match the slots that will be replaced. The names shown are those
                // of the members still in Data.Team, since INN has not run yet.
                switch (_chooseIndex)
                {
                    case 0:
                        AnimationChangeClass3(false);
                        DisplayMessage("All the members has left the adventure !");
                        break;
                    case 1:
                        AnimationChangeClass2(false);
                        DisplayMessage("<color=#" + ColorUtility.ToHtmlStringRGBA(Data.Team[rng].color) + ">" + Data.Team[rng].name + "</color> and <color=#" + ColorUtility.ToHtmlStringRGBA(Data.Team[rng2].color) + ">" + Data.Team[rng2].name + "</color> left the group !");
                        break;
                    case 2:
                        AnimationChangeClass(false);
                        DisplayMessage("<color=#" + ColorUtility.ToHtmlStringRGBA(Data.Team[rng].color) + ">" + Data.Team[rng].name + "</color> left the group !");
                        break;
                }
			}
			else if (_time < 6f)
            {
                // INN runs on the first frame past 4 seconds only. The cards then ease back up
                // during the rest of this phase.
                if (!_onceTrigger)
                {
                    INN(Data.TutorialIndex[0]);
                }
				_onceTrigger = true;
                _onceTriggerSound = false;
                switch (_chooseIndex)
                {
                    case 0:
                        AnimationChangeClass3(true);
                        break;
                    case 1:
                        AnimationChangeClass2(true);
                        break;
                    case 2:
                        AnimationChangeClass(true);
                        break;
                }

			}
            else if (_time < 6.5f)
            {
                if (!_onceTriggerSound)
                {
                    FindObjectOfType<AudioManager>().Play("FootStep_In");
                }
                _onceTriggerSound = true;
                switch (_chooseIndex)
                {
                    case 0:
                        DisplayMessage("<color=#" + ColorUtility.ToHtmlStringRGBA(Data.Team[rng].color) + ">" + Data.Team[rng].name + "</color>, <color=#" + ColorUtility.ToHtmlStringRGBA(Data.Team[rng2].color) + ">" + Data.Team[rng2].name + "</color> and <color=#" + ColorUtility.ToHtmlStringRGBA(Data.Team[rng3].color) + ">" + Data.Team[rng3].name + "</color> join the adventure !");
                        break;
                    case 1:
                        DisplayMessage("<color=#" + ColorUtility.ToHtmlStringRGBA(Data.Team[rng].color) + ">" + Data.Team[rng].name + "</color> and <color=#" + ColorUtility.ToHtmlStringRGBA(Data.Team[rng2].color) + ">" + Data.Team[rng2].name + "</color> join the adventure !");
                        break;
                    case 2:
                        DisplayMessage("<color=#" + ColorUtility.ToHtmlStringRGBA(Data.Team[rng].color) + ">" + Data.Team[rng].name + "</color> joins the adventure !");
                        break;
                }
            }
			else if (_time < 8f)
			{
                // During the hold nothing is redrawn, so the last join message stays on screen.
                return;
			}
			else if (_time < 9f)
			{
                GameFcts.Transition(false);
			}
			else if (!_innOver)
			{
				// Update keeps running after 9 seconds, and this flag makes the callback, the
				// music fade and the Data.OnEvent reset happen only once.
				_innOver = true;
				StartCoroutine(OnInnOver());
                FindObjectOfType<AudioManager>().FadeOutINN();
                Data.OnEvent = false;
			}
		}
	}




	IEnumerator OnInnOver ()
	{
		// The zero-second wait still suspends the coroutine, so the callback runs after this
		// Update call has returned rather than inside it.
		yield return new WaitForSeconds (0f);

		if (innOverCallBack != null) 
		{
			innOverCallBack ();
		}
	}

	#endregion




    #region ACTION FUNCTIONS

    // Display a message at the bottom of the Inn window.
    static private void DisplayMessage(string text)
	{
        // The message window is opened on every call. Its text is only set when the opened window
        // is a MessageWindow.
        MessageWindow messageWindow = manager.Open((int)Windows.MessageWindow - 1) as MessageWindow;
		if(messageWindow!=null)
			messageWindow.text = text;
	}




    // Update the stats UI in the StatsWindow script.
    static private void UpdatePlayerStats()
    {
        StatsWindow statsWindow = (StatsWindow)manager.GetWindow((int)Windows.StatsWindow - 1);
        statsWindow.UpdateStats();
    }




    // Generate randomly new characters which replace the ones that left, then heal the team.
    static private void INN (bool tutorialDone)
	{
        // The new hero is drawn from all player templates, so it can match a member already on the
        // team. It is then raised to the level saved for its class. For example, a saved level of
        // 4 gives three IncreaseLevel calls from level 1. If no saved name matches, Data.LevelToGo
        // keeps whatever value it already held.
        newRNG = Random.Range(0, GameObject.Find("Canvas").GetComponent<Templates>().playerTemplate.Length);        
        Data.Team[rng] = GameObject.Find("Canvas").GetComponent<Templates>().playerTemplate[newRNG].Clone<Actor>();
        Data.Team[rng].sprite = Data.SkinClass[newRNG][Data.SelectedSkin[newRNG]];
        Data.Team[rng].enhancedSprite = Data.SkinBackground[Data.SelectedBackground[newRNG]];
        foreach (SerializableActor character in Data.SerializablePlayerTemplate)
        {
            if (Data.Team[rng].name == character.name)
            {
                Data.LevelToGo = character.level;
            }
        }
        
        Data.Team[rng].level = 1;
        for (int il = 0; il < Data.LevelToGo - 1; il++)
        {
            Data.Team[rng].IncreaseLevel(1, 3, false);
        }

        // True for choices 0 and 1, so the second slot is replaced whenever two or three members
        // leave.
        if (_chooseIndex < 2)
        {
            newRNG2 = Random.Range(0, GameObject.Find("Canvas").GetComponent<Templates>().playerTemplate.Length);
            Data.Team[rng2] = GameObject.Find("Canvas").GetComponent<Templates>().playerTemplate[newRNG2].Clone<Actor>();
            Data.Team[rng2].sprite = Data.SkinClass[newRNG2][Data.SelectedSkin[newRNG2]];
            Data.Team[rng2].enhancedSprite = Data.SkinBackground[Data.SelectedBackground[newRNG2]];
            foreach (SerializableActor character in Data.SerializablePlayerTemplate)
            {
                if (Data.Team[rng2].name == character.name)
                {
                    Data.LevelToGo = character.level;
                }
            }

            Data.Team[rng2].level = 1;
            for (int il = 0; il < Data.LevelToGo - 1; il++)
            {
                Data.Team[rng2].IncreaseLevel(1, 3, false);
            }
        }

        // True only for choice 0, the full replacement.
        if (_chooseIndex < 1)
        {
            newRNG3 = Random.Range(0, GameObject.Find("Canvas").GetComponent<Templates>().playerTemplate.Length);
            Data.Team[rng3] = GameObject.Find("Canvas").GetComponent<Templates>().playerTemplate[newRNG3].Clone<Actor>();
            Data.Team[rng3].sprite = Data.SkinClass[newRNG3][Data.SelectedSkin[newRNG3]];
            Data.Team[rng3].enhancedSprite = Data.SkinBackground[Data.SelectedBackground[newRNG3]];
            foreach (SerializableActor character in Data.SerializablePlayerTemplate)
            {
                if (Data.Team[rng3].name == character.name)
                {
                    Data.LevelToGo = character.level;
                }
            }

            Data.Team[rng3].level = 1;
            for (int il = 0; il < Data.LevelToGo - 1; il++)
            {
                Data.Team[rng3].IncreaseLevel(1, 3, false);
            }
        }
        
		// Every member is healed, including those who stayed.
		foreach (Actor player in Data.Team)
		{
			player.ResetHealth();
		}   

		StatsWindow statsWindow = (StatsWindow)manager.GetWindow((int)Windows.StatsWindow - 1);
		statsWindow.UpdateStats();
        if (_chooseIndex == 0)
        {
            DisplayMessage("A new group of heroes has entered the INN !");
        }
        else
        {
            DisplayMessage("Your companions has been healed !");
        }
	}




    // Animation before or after the OnInnOver() co-routine.
    private void AnimationChangeClass(bool done)
    {
        // Each frame the card moves 8 × deltaTime of the remaining distance. At 60 fps that is
        // about 13%, so it eases in and settles close to the target within the two-second phase.
        // When done is true it heads to the rest position, otherwise to the lowered one.
        _card.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(_card.GetComponent<RectTransform>().anchoredPosition, (done) ? _originalPosition : _targetPosition, 8*Time.deltaTime);
    }




    // Animation before or after the OnInnOver() co-routine.
    private void AnimationChangeClass2(bool done)
    {
        // Same easing as AnimationChangeClass, applied to the cards for slots rng and rng2.
        _card.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(_card.GetComponent<RectTransform>().anchoredPosition, (done) ? _originalPosition : _targetPosition, 8 * Time.deltaTime);
        _card2.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(_card2.GetComponent<RectTransform>().anchoredPosition, (done) ? _originalPosition2 : _targetPosition2, 8 * Time.deltaTime);
    }




    // Animation before or after the OnInnOver() co-routine.
    private void AnimationChangeClass3(bool done)
    {
        // Same easing applied to all three cards.
        _card.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(_card.GetComponent<RectTransform>().anchoredPosition, (done) ? _originalPosition : _targetPosition, 8 * Time.deltaTime);
        _card2.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(_card2.GetComponent<RectTransform>().anchoredPosition, (done) ? _originalPosition2 : _targetPosition2, 8 * Time.deltaTime);
        _card3.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(_card3.GetComponent<RectTransform>().anchoredPosition, (done) ? _originalPosition3 : _targetPosition3, 8 * Time.deltaTime);
    }

    #endregion




	#region CLICK FUNCTIONS
    
    // Called by the first bed OnPointerClick
    public void Bed0()
    {
        // The free bed has no gold check and always starts the sequence.
        FindObjectOfType<AudioManager>().Stop("WAITING");
        FindObjectOfType<AudioManager>().Play("INN");
        // Setting _chooseMade is what lets Update start the timed sequence.
        _chooseMade = true;
        _chooseIndex = 0;
        // Fake coil
        INNCoil.SetActive(false);
        Data.DeployedGold = false;
    }

    // Called by the second bed OnPointerClick
    public void Bed1()
    {
        // With fewer than one gold the click is ignored, and the inn keeps waiting for another
        // choice.
        if (Data.Golds < 1) return;
        Data.Golds--;
        FindObjectOfType<AudioManager>().Stop("WAITING");
        FindObjectOfType<AudioManager>().Play("INN");
        _chooseMade = true;
        _chooseIndex = 1;
        // Fake coil
        INNCoil.SetActive(false);
        Data.DeployedGold = false;
    }

    // Called by the third bed OnPointerClick
    public void Bed2()
    {
        // This bed needs two gold. It is deducted only when the choice is accepted.
        if (Data.Golds < 2) return;
        Data.Golds -= 2;
        FindObjectOfType<AudioManager>().Stop("WAITING");
        FindObjectOfType<AudioManager>().Play("INN");
        _chooseMade = true;
        _chooseIndex = 2;  
        // Fake coil
        INNCoil.SetActive(false);
        Data.DeployedGold = false;
    }

	#endregion
    
}
