/*
 * Shows kill progress per monster, with 100 kills as the target, and animates the window until the
 * player leaves. Open fills one score text, progress slider and icon for each entry of
 * Data.MonstersSlained. Update then fades the window in every frame until Back saves the game,
 * after which it fades out for one second and opens the start window.
 */
using UnityEngine;
using UnityEngine.UI;

public class HFWindow : GenericWindow
{
    #region VARIABLES

    // For the animation
    private float _time;
    private bool _onBack;
    


    // UI element
    [SerializeField]
    private Text[] Scores;
    [SerializeField]
    private Slider[] Progresses;
    [SerializeField]
    private Image[] Sprites;
    [SerializeField]
    private Sprite[] NormalSpriteBank;
    [SerializeField]
    private Sprite[] AchievedSpriteBank;

    #endregion


    #region EVENT LISTENERS

    // Called whenever the window opens.
    public override void Open()
    {
        // Tutorial step 7 is flagged only when it is not already set and tutorial part 2 has not
        // been passed.
        if (!Data.TutorialIndex[7] && !Data.TutorialPassed[2])
        {
            Data.TutorialIndex[7] = true;
        }

        // Both fields are reset on each opening, so a window reopened after Back fades in again
        // and gets a fresh one-second fade out.
        _time = 0f;
        _onBack = false;
        Data.DeployedGold = false;
        // Scores, Sprites, Progresses and both sprite banks need at least as many entries as
        // MonstersSlained. For example, 37 kills gives "37 / 100", the normal sprite and a slider
        // at 0.37. 150 kills gives "150", the achieved sprite and a full slider. 0 kills gives an
        // empty text and a black icon.
        for (int i = 0; i < Data.MonstersSlained.Length; i++ )
        {
            Scores[i].text = (Data.MonstersSlained[i] < 100) ? Data.MonstersSlained[i] + " / 100" : Data.MonstersSlained[i].ToString();
            Sprites[i].sprite = (Data.MonstersSlained[i] < 100) ? NormalSpriteBank[i] : AchievedSpriteBank[i];
            Sprites[i].color = Color.white;
            Progresses[i].value = (Data.MonstersSlained[i] < 100) ? Data.MonstersSlained[i] / 100f : 1;
            if (Data.MonstersSlained[i] == 0)
            {
                Scores[i].text = string.Empty;
                Sprites[i].color = Color.black;
            }
        }

        base.Open();
    }




    // Called every frame
    private void Update()
    {
        StatWindowTransitions(_onBack);
    }

    #endregion


    #region CLICK FUNCTIONS

    // Called by the Back Buttons
    public void Back()
    {
        SaveLoad.Save();
        _onBack = true;
    }

    #endregion 


    #region OTHER FUNCTIONS

    // Fades in, or fades out and goes back to the menu
    private void StatWindowTransitions(bool back)
    {
        if (back)
        {
            // _time only counts while leaving, so the fade out always starts from the value Open
            // set.
            _time += Time.deltaTime;
            if (_time < 1.0f)
            {
                GameFcts.Transition(false);
            }
            else
            {
                OnNextWindow((int)Windows.StartWindow - 1);
            }
        }
        else
        {
            GameFcts.Transition(true);
        }
    }

    #endregion
}
