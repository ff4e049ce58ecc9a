/*
 * Runs the treasure event on a timer. StartTreasure resets the flags and waits, ActionMade starts
 * the clock, and Update steps through phases by elapsed time while refreshing the stats cards
 * every frame. Every team member gains attack once and max health once, and the team gains 2 gold
 * once. A separate flag guards each of these rewards, so each one lands on a single frame. After
 * six seconds a coroutine calls treasureOverCallBack, which takes no result. StartTreasure must
 * run before each treasure, because it clears those flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class TreasureWindow : GenericWindow
{
    public delegate void TreasureOver();

    private float _time;
    private float _timeUp;

    private bool _attackGiven;
    private bool _healthGiven;
    private bool _goldGiven;
    private bool _treasureOver;

    public GameObject MysteryCoil;

    private bool _actionMade;
    private float _progress;

    public TreasureWindow.TreasureOver treasureOverCallBack;

    public void StartTreasure()
    {
        _time = 0;
        _progress = 1;
        _actionMade = false;
        MysteryCoil.GetComponent<Image>().material.SetFloat("_Progress", _progress);
        MysteryCoil.GetComponent<Button>().enabled = true;
        // While tutorial flag 0 is false, this sets flag 5. In that same state TREASURE gives a
        // fixed bonus of 2 instead of one based on the level.
        if (!Data.TutorialIndex[0])
            Data.TutorialIndex[5] = true;
        GameFcts.CardInteraction(false);
        FindObjectOfType<AudioManager>().Play("WAITING");
        _attackGiven = false;
        _healthGiven = false;
        _goldGiven = false;
        _treasureOver = false;
        _time = 0;
        _timeUp = 0;
    }

    private void Update()
    {
        if (!_actionMade)
        {
            GameFcts.Transition(true);
        } else {
            if (_progress > 0) {
                _progress -= Time.deltaTime;
                MysteryCoil.GetComponent<Image>().material.SetFloat("_Progress", _progress);
            }
            
            UpdatePlayerStats();
            _time += Time.deltaTime;
            // The phases are: 0 to 2 s shows the message, 2 to 4 s runs TREASURE, 4 to 5 s adds
            // gold, 5 to 6 s transitions out, and after that comes a one-time ending.
            if (_time < 2f)
            {
                GameFcts.Transition(true);
                DisplayMessage("Your companions found a TREASURE !");
            }
            else if (_time < 4f)
            {
                // Tutorial flag 0 is read again on every frame and decides between random and
                // fixed bonuses.
                TREASURE(Data.TutorialIndex[0]);
            }
            else if (_time < 5f)
            {
                // _goldGiven ensures the gold is added on only one frame.
                if (!_goldGiven)
                {
                    Data.Golds += 2;
                    DisplayMessage("Your team gained <color=orange>" + 2 + " G</color> !");
                    _goldGiven = true;
                }
            }
            else if (_time < 6f)
            {
                GameFcts.Transition(false);
            }
            else if (!_treasureOver)
            {
                // Runs once, on the first frame after six seconds.
                _treasureOver = true;
                StartCoroutine(OnTreasureOver());
                FindObjectOfType<AudioManager>().FadeOutTreasure();
                Data.OnEvent = false;
            }
        }
    }

    private System.Collections.IEnumerator OnTreasureOver()
    {
        // A zero-second wait puts the callback off to a later frame than the one that ended the
        // event.
        yield return new WaitForSeconds(0f);
        if (treasureOverCallBack != null)
        {
            treasureOverCallBack();
        }
    }

    private static void DisplayMessage(string text)
    {
        // MessageWindow (9) minus one opens index 8. If the window there is not a MessageWindow,
        // the as cast yields null and no text is set.
        var messageWindow = manager.Open((int)Windows.MessageWindow - 1, false) as MessageWindow;
        if (messageWindow != null) messageWindow.text = text;
    }

    private static void UpdatePlayerStats()
    {
        var statsWindow = (StatsWindow)manager.GetWindow((int)Windows.StatsWindow - 1);
        statsWindow.UpdateStats();
    }

    private void TREASURE(bool tutorialDone)
    {
        _timeUp += Time.deltaTime;
        // _timeUp advances only on frames inside the 2 to 4 s phase, so attack is given in its
        // first second and max health in its second.
        if (_timeUp < 1f)
        {
            if (!_attackGiven)
            {
                // With Data.Level 3 the float falls between 1.5 and 4.5 and truncates to a value
                // from 1 to 4. Before the tutorial it is 2. Every member gets the same value.
                var rng = tutorialDone ? Random.Range(Data.Level / 2f, Data.Level * 1.5f) : 2;
                // The integer overload of Random.Range excludes its upper bound, so the index is
                // always below Data.Weapons.Length.
                DisplayMessage("Each companion found : <color=orange>" +
                               Data.Weapons[Random.Range(0, Data.Weapons.Length)] + "</color> !");
                foreach (var team in Data.Team)
                {
                    team.IncreaseAttack((int)rng);
                    var statsWindow = (StatsWindow)manager.GetWindow((int)Windows.StatsWindow - 1);
                    statsWindow.UpdateStats();
                }
            }

            _attackGiven = true;
        }
        else if (_timeUp < 2f)
        {
            if (!_healthGiven)
            {
                // The max-health bonus is drawn on its own, so it can differ from the attack
                // bonus.
                var rng = tutorialDone ? Random.Range(Data.Level / 2f, Data.Level * 1.5f) : 2;
                foreach (var team in Data.Team)
                {
                    team.IncreaseMaxHealth((int)rng);
                    var statsWindow = (StatsWindow)manager.GetWindow((int)Windows.StatsWindow - 1);
                    statsWindow.UpdateStats();
                }
            }

            _healthGiven = true;
        }
    }

    public void ActionMade()
    {
        FindObjectOfType<AudioManager>().Stop("WAITING");
        FindObjectOfType<AudioManager>().Play("TREASURE");
        _actionMade = true;
        // Disabling the coil button stops it taking further clicks until StartTreasure turns it
        // back on.
        MysteryCoil.GetComponent<Button>().enabled = false;
    }
}
