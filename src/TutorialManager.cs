/*
 * Drives a series of step-by-step tutorial overlays, each turned on by its own flag in
 * Data.TutorialIndex. Start caches the scene's starting layout and collects each tutorial root's
 * direct children as its phases. Every frame, Update eases the text panel and finger pointer
 * toward target positions, snaps the next button's rect, and calls the active tutorial's text
 * method with its current index; that method rewrites the shared targets and the text.
 * OnNextTutorial steps the index forward, shows one phase child at a time, and after the last
 * child clears the flag, sometimes sets a Data.TutorialPassed entry, and hides the overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// Shown whenever any tutorial flag is on; its rect is snapped every frame to the two fields
    /// below rather than eased.
    /// </summary>
    public Button NextButton;
    /// <summary>
    /// Local position the next button is forced to in Update; set by the text methods, starting
    /// from the scene value cached in Start.
    /// </summary>
    private Vector2 NBWantedPostion;
    private Vector2 NBWantedWidthHeight;
    /// <summary>
    /// Pointer image that the text methods aim at UI elements; it is eased toward
    /// FingerWantedPosition and turned to FingerRotationZ each frame.
    /// </summary>
    public GameObject Finger;
    private Vector2 FingerWantedPosition;
    /// <summary>
    /// Z angle in degrees, applied as the finger's local rotation every frame; phases that do not
    /// set it keep the previous phase's angle.
    /// </summary>
    private float FingerRotationZ;
    /// <summary>
    /// Seconds spent in the current looping finger animation; the looping phases add Time.deltaTime
    /// and wrap it to 0 after their last threshold.
    /// </summary>
    private float FingerTimer;
    /// <summary>
    /// Update pushes this into Finger.SetActive every frame, so this field, not a direct SetActive
    /// call, decides whether the finger stays visible.
    /// </summary>
    private bool FingerActive;

    public GameObject CardTutorial;
    /// <summary>
    /// Replaced in Start by the root's direct children in hierarchy order, so anything assigned in
    /// the Inspector is discarded.
    /// </summary>
    public GameObject[] CardPhases;
    /// <summary>
    /// Its Image material's "_Progress" value is counted down from 1 to 0 once the Level tutorial
    /// starts, after which the object is hidden.
    /// </summary>
    public GameObject CardTutorialCoil;

    public GameObject LevelTutorial;
    public GameObject[] LevelPhases;

    public GameObject BattleTutorial;
    public GameObject[] BattlePhases;

    public GameObject InnTutorial;
    public GameObject[] InnPhases;

    public GameObject MysteryTutorial;
    public GameObject[] MysteryPhases;

    public GameObject OptionsTutorial;
    public GameObject[] OptionsPhases;

    public GameObject BestiaryTutorial;
    public GameObject[] BestiaryPhases;

    public GameObject CustomizeTutorial;
    public GameObject[] CustomizePhases;

    /// <summary>
    /// Each index counts Next presses for its tutorial: value k means the text method shows case k
    /// while phase child k-1 is active, and value childCount means the next press ends that
    /// tutorial.
    /// </summary>
    private int indexCardTutorial;
    private int indexLevelTutorial;
    private int indexBattleTutorial;
    private int indexInnTutorial;
    private int indexMysteryTutorial;
    private int indexOptionsTutorial;
    private int indexBestiaryTutorial;
    private int indexCustomizeTutorial;
    /// <summary>
    /// Seconds left in the coil countdown, starting at 1, so the countdown lasts about one second.
    /// </summary>
    private float progress;
    /// <summary>
    /// Latched true by the Level tutorial's block in Update and never cleared here, so the
    /// countdown keeps running even after that tutorial ends.
    /// </summary>
    private bool _launchProgress;

    public GameObject TutorialGameObject;
    public Text TutorialText;
    /// <summary>
    /// Local position the tutorial panel eases toward; the ending branches set (0, 200) to move it
    /// away.
    /// </summary>
    private Vector2 wantedPosition;

    /// <summary>
    /// Must run before any flag is read in Update, because the phase arrays and cached rects are
    /// built here.
    /// </summary>
    void Start()
    {
        progress = 1f;
        // Pushes the full value 1 into the material so the coil starts from a known state whatever
        // the material held before.
        CardTutorialCoil.GetComponent<Image>().material.SetFloat("_Progress", progress);

        NextButton.gameObject.SetActive(false);
        Finger.SetActive(false);
        indexBattleTutorial = 0;
        indexLevelTutorial = 0;
        indexCardTutorial = 0;
        indexInnTutorial = 0;
        indexMysteryTutorial = 0;
        indexOptionsTutorial = 0;
        indexBestiaryTutorial = 0;
        indexCustomizeTutorial = 0;
        // Caching the current rects means that, until a text method runs, Update keeps everything
        // where the scene placed it.
        wantedPosition = TutorialGameObject.GetComponent<RectTransform>().localPosition;
        NBWantedPostion = NextButton.GetComponent<RectTransform>().localPosition;
        NBWantedWidthHeight = NextButton.GetComponent<RectTransform>().sizeDelta;
        FingerWantedPosition = Finger.GetComponent<RectTransform>().localPosition;
        // Read from the world rotation but applied later as a local rotation, so the two agree
        // only while the parent is unrotated.
        FingerRotationZ = Finger.GetComponent<RectTransform>().rotation.eulerAngles.z;

        // Every root starts hidden, and its children become the ordered phase list; the same
        // pattern repeats for the seven roots below.
        CardTutorial.SetActive(false);
        // The array length equals childCount, which is also the bound OnNextTutorial checks, so
        // phase lookups stay in range.
        CardPhases = new GameObject[CardTutorial.transform.childCount];
        int i = 0;
        foreach (Transform child in CardTutorial.transform)
        {
            CardPhases[i] = child.gameObject;
            i++;
        }

        LevelTutorial.SetActive(false);
        LevelPhases = new GameObject[LevelTutorial.transform.childCount];
        int j = 0;
        foreach (Transform child in LevelTutorial.transform)
        {
            LevelPhases[j] = child.gameObject;
            j++;
        }

        BattleTutorial.SetActive(false);
        BattlePhases = new GameObject[BattleTutorial.transform.childCount];
        int tB = 0;
        foreach (Transform child in BattleTutorial.transform)
        {
            BattlePhases[tB] = child.gameObject;
            tB++;
        }

        InnTutorial.SetActive(false);
        InnPhases = new GameObject[InnTutorial.transform.childCount];
        int iT = 0;
        foreach (Transform child in InnTutorial.transform)
        {
            InnPhases[iT] = child.gameObject;
            iT++;
        }

        MysteryTutorial.SetActive(false);
        MysteryPhases = new GameObject[MysteryTutorial.transform.childCount];
        int mT = 0;
        foreach (Transform child in MysteryTutorial.transform)
        {
            MysteryPhases[mT] = child.gameObject;
            mT++;
        }

        OptionsTutorial.SetActive(false);
        OptionsPhases = new GameObject[OptionsTutorial.transform.childCount];
        int oT = 0;
        foreach (Transform child in OptionsTutorial.transform)
        {
            OptionsPhases[oT] = child.gameObject;
            oT++;
        }

        BestiaryTutorial.SetActive(false);
        BestiaryPhases = new GameObject[BestiaryTutorial.transform.childCount];
        int bT = 0;
        foreach (Transform child in BestiaryTutorial.transform)
        {
            BestiaryPhases[bT] = child.gameObject;
            bT++;
        }

        CustomizeTutorial.SetActive(false);
        CustomizePhases = new GameObject[CustomizeTutorial.transform.childCount];
        int cT = 0;
        foreach (Transform child in CustomizeTutorial.transform)
        {
            CustomizePhases[cT] = child.gameObject;
            cT++;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Lerp with t = deltaTime * 5 covers that share of the remaining distance each frame: at
        // 60 fps t is about 0.083, so a move from y 200 to 0 reaches about 183 after one frame.
        // Lerp clamps t at 1, so a frame of 0.2 s or longer snaps straight to the target. The
        // Vector2 target becomes a Vector3 with z = 0.
        TutorialGameObject.GetComponent<RectTransform>().localPosition = Vector3.Lerp(TutorialGameObject.GetComponent<RectTransform>().localPosition, wantedPosition, Time.deltaTime * 5f);
        // Unlike the panel and finger, the button's position and size are assigned directly, so
        // phase changes move it instantly.
        NextButton.GetComponent<RectTransform>().localPosition = NBWantedPostion;
        NextButton.GetComponent<RectTransform>().sizeDelta = NBWantedWidthHeight;
        Finger.GetComponent<RectTransform>().localPosition = Vector3.Lerp(Finger.GetComponent<RectTransform>().localPosition, FingerWantedPosition, Time.deltaTime * 5f);
        // The angle is rebuilt around Z alone, so any X or Y rotation on the finger is cleared
        // every frame.
        Finger.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, FingerRotationZ);
        // This runs every frame, so Finger.SetActive(false) in OnNextTutorial lasts only until the
        // next Update unless FingerActive is also false.
        Finger.SetActive(FingerActive);

        // Example at 60 fps: progress drops by about 0.0167 per frame and reaches 0 after about 60
        // frames. Because the check comes before the subtraction, the last value sent can be
        // slightly below 0 (0.01 - 0.0167 = -0.0067).
        if (_launchProgress)
        {
            if (progress > 0)
            {
                progress -= Time.deltaTime;
                CardTutorialCoil.GetComponent<Image>().material.SetFloat("_Progress", progress);
            }
            else
            {
                // Runs every frame once progress is used up; it also hides the coil that
                // CardTutorialText case 0 would re-enable.
                CardTutorialCoil.SetActive(false);
            }
        }

        // Each flag is checked on its own, so if several are on, all the blocks run and the last
        // one to write the shared targets and text decides what is shown.
        if (Data.TutorialIndex[1])
        {
            NextButton.gameObject.SetActive(true);
            CardTutorial.SetActive(true);
            // The text method runs every frame, not just once per phase, so the looping finger
            // animations in these methods advance with Time.deltaTime.
            CardTutorialText(indexCardTutorial);
        }

        if(Data.TutorialIndex[2])
        {
            // This is the only place the coil countdown is started.
            _launchProgress = true;
            NextButton.gameObject.SetActive(true);
            LevelTutorial.SetActive(true);
            LevelTutotialText(indexLevelTutorial);
        }

        if (Data.TutorialIndex[3])
        {
            NextButton.gameObject.SetActive(true);
            BattleTutorial.SetActive(true);
            BattleTutorialText(indexBattleTutorial);
        }

        if (Data.TutorialIndex[4])
        {
            NextButton.gameObject.SetActive(true);
            InnTutorial.SetActive(true);
            InnTutorialText(indexInnTutorial);
        }

        if (Data.TutorialIndex[5])
        {
            NextButton.gameObject.SetActive(true);
            MysteryTutorial.SetActive(true);
            MysteryTutorialText(indexMysteryTutorial);
        }

        if (Data.TutorialIndex[6])
        {
            NextButton.gameObject.SetActive(true);
            OptionsTutorial.SetActive(true);
            OptionsTutorialText(indexOptionsTutorial);
        }

        if (Data.TutorialIndex[7])
        {
            NextButton.gameObject.SetActive(true);
            BestiaryTutorial.SetActive(true);
            BestiaryTutorialText(indexBestiaryTutorial);
        }

        if (Data.TutorialIndex[8])
        {
            NextButton.gameObject.SetActive(true);
            CustomizeTutorial.SetActive(true);
            CustomizeTutorialText(indexCustomizeTutorial);
        }
    }

    /// <summary>
    /// Writes layout targets and text for the card tutorial's current step; the switch has no
    /// default, so any index without a case keeps the last values written.
    /// </summary>
    private void CardTutorialText(int index)
    {
        switch (index)
        {
            // Shown before the first Next press, while no phase child is active; it also turns the
            // coil back on.
            case 0:
                CardTutorialCoil.SetActive(true);
                wantedPosition = new Vector2(0, 0);
                NBWantedPostion = new Vector2(-80, -55);
                NBWantedWidthHeight = new Vector2(75, 25);
                FingerWantedPosition = new Vector2(0, 0);
                FingerRotationZ = 145;
                FingerActive = true;
                TutorialText.text = "Welcome to<color=orange> RANDVENTURE </color> !";
                break;
            case 1:
                // Runs every frame of this step and looks the card up by name each time, so an
                // object named "Card_0" with a Card component must exist. The flag stays true
                // through the later steps until the ending branch in OnNextTutorial sets it back
                // to false.
                GameObject.Find("Card_0").GetComponent<Card>().cardClicked = true;
                wantedPosition = new Vector2(40, 0);
                NBWantedPostion = new Vector2(0, 0);
                NBWantedWidthHeight = new Vector2(240, 135);
                FingerWantedPosition = new Vector2(0, 0);
                FingerRotationZ = 0;
                FingerActive = false;
                TutorialText.text = "This is a<color=orange> hero card</color>. Each hero belongs to it's own<color=orange> class </color>and has it’s own<color=orange> characteristics</color>.";
                break;
            // Only the panel target and text change, so button, finger and rotation keep case 1's
            // values.
            case 2:
                wantedPosition = new Vector2(40, 40);
                TutorialText.text = "At the top of the card, you can see the<color=orange> level</color>,<color=orange> life bar </color>and<color=orange> attack value </color>of your hero.";
                break;
            case 3:
                wantedPosition = new Vector2(40, -40);
                NBWantedPostion = new Vector2(-80, 0);
                NBWantedWidthHeight = new Vector2(75, 110);
                FingerWantedPosition = new Vector2(22, 18);
                FingerRotationZ = 45;
                FingerActive = true;
                TutorialText.text = "Each class has<color=orange> two skills</color>. These skills are visible when<color=orange> clicking on the card</color>.";
                break;
        }
    }

    /// <summary>
    /// No case 0 exists: when the card tutorial ends, the same OnNextTutorial call runs the Level
    /// block at once, showing phase 0 and raising the index to 1 before Update first renders this
    /// tutorial.
    /// </summary>
    private void LevelTutotialText(int index)
    {
        switch (index)
        {
            case 1:
                wantedPosition = new Vector2(0, 0);
                NBWantedPostion = new Vector2(0, 0);
                NBWantedWidthHeight = new Vector2(240, 135);
                FingerWantedPosition = new Vector2(0, 0);
                FingerRotationZ = 0;
                FingerActive = false;
                TutorialText.text = "Let's have a look the<color=orange> Event Board </color>!";
                break;
            case 2:
                wantedPosition = new Vector2(0, -10);
                NBWantedPostion = new Vector2(0, 0);
                NBWantedWidthHeight = new Vector2(240, 135);
                // A three-step loop: timer 0 to 1 s aims left, 1 to 2 s the middle, 2 to 3 s the
                // right, then one frame resets it to 0 while keeping the right target, so one
                // cycle lasts about 3 s plus a frame.
                FingerTimer += Time.deltaTime;
                if(FingerTimer < 1)
                {
                    FingerWantedPosition = new Vector2(-80, -55);
                }
                else if(FingerTimer < 2)
                {
                    FingerWantedPosition = new Vector2(0, -55);
                }
                else if(FingerTimer < 3)
                {
                    FingerWantedPosition = new Vector2(80, -55);
                }
                else
                {
                    // The target is not changed on this frame, so the finger keeps heading right
                    // until the timer next drops below 1.
                    FingerTimer = 0;
                }
                FingerRotationZ = 145;
                FingerActive = true;
                TutorialText.text = "Your team is made up of<color=orange> three hero cards</color>. They are always visible here.";
                break;
            case 3:
                wantedPosition = new Vector2(-20, 45);
                NBWantedPostion = new Vector2(0, 0);
                NBWantedWidthHeight = new Vector2(240, 135);
                FingerWantedPosition = new Vector2(0, 0);
                FingerRotationZ = 0;
                // The timer is cleared so the loop in case 4 starts from its first target and not
                // partway through.
                FingerTimer = 0;
                FingerActive = false;
                TutorialText.text = "This is the indicator of the<color=orange> current level of events</color>.";
                break;
            case 4:
                wantedPosition = new Vector2(0, -45f);
                NBWantedPostion = new Vector2(0, 0);
                NBWantedWidthHeight = new Vector2(240, 135);
                // A four-step loop over targets 45 units apart (-67.5, -22.5, 22.5, 67.5), one per
                // second, resetting after 4 s.
                FingerTimer += Time.deltaTime;
                if (FingerTimer < 1)
                {
                    FingerWantedPosition = new Vector2(-67.5f, 0);
                }
                else if (FingerTimer < 2)
                {
                    FingerWantedPosition = new Vector2(-22.5f, 0);
                }
                else if (FingerTimer < 3)
                {
                    FingerWantedPosition = new Vector2(22.5f, 0);
                }
                else if(FingerTimer < 4)
                {
                    FingerWantedPosition = new Vector2(67.5f, 0);
                }
                else
                {
                    FingerTimer = 0;
                }
                FingerRotationZ = 45f;
                FingerActive = true;
                TutorialText.text = "On each level, your team will face a<color=orange> series of events</color>, of which you can<color=orange> choose the order</color>.";
                break;
        }
    }

    /// <summary>
    /// Battle steps 2 and 3 share the same finger loop; step 3 keeps adding to the timer left from
    /// step 2, so the sweep goes on without a restart.
    /// </summary>
    private void BattleTutorialText(int index)
    {
        switch (index)
        {
            // FingerTimer is cleared here so step 2's sweep starts from the left target.
            case 0:
                wantedPosition = new Vector2(0, 0);
                NBWantedPostion = new Vector2(0, 0);
                NBWantedWidthHeight = new Vector2(240, 135);
                FingerWantedPosition = new Vector2(0, 0);
                FingerRotationZ = 0;
                FingerTimer = 0;
                FingerActive = false;
                TutorialText.text = "Welcome to your first<color=orange> BATTLE </color>!";
                break;
            // Only the panel target and text change; the button and hidden finger keep step 0's
            // values.
            case 1:
                wantedPosition = new Vector2(0, -40);
                TutorialText.text = "This is a<color=orange> monster card</color>. A simple monster has a<color=orange> unique skill </color>while a Boss has<color=orange> three</color>.";
                break;
            case 2:
                wantedPosition = new Vector2(0, 10);
                NBWantedPostion = new Vector2(0, 0);
                NBWantedWidthHeight = new Vector2(240, 135);
                FingerTimer += Time.deltaTime;
                if (FingerTimer < 1)
                {
                    FingerWantedPosition = new Vector2(-80.5f, -30);
                }
                else if (FingerTimer < 2)
                {
                    FingerWantedPosition = new Vector2(0, -30);
                }
                else if (FingerTimer < 3)
                {
                    FingerWantedPosition = new Vector2(80.5f, -30);
                }
                else
                {
                    FingerTimer = 0;
                }
                FingerRotationZ = 45;
                FingerActive = true;
                TutorialText.text = "You can<color=orange> attack </color>with your heroes with these buttons.";
                break;
            case 3:
                wantedPosition = new Vector2(0, 10);
                NBWantedPostion = new Vector2(0, 0);
                NBWantedWidthHeight = new Vector2(240, 135);
                // Same thresholds and targets as case 2, so continuing the running timer gives a
                // smooth sweep across the phase change.
                FingerTimer += Time.deltaTime;
                if (FingerTimer < 1)
                {
                    FingerWantedPosition = new Vector2(-80.5f, -30);
                }
                else if (FingerTimer < 2)
                {
                    FingerWantedPosition = new Vector2(0, -30);
                }
                else if (FingerTimer < 3)
                {
                    FingerWantedPosition = new Vector2(80.5f, -30);
                }
                else
                {
                    FingerTimer = 0;
                }
                FingerRotationZ = 45;
                FingerActive = true;
                TutorialText.text = "During it’s attack, your hero will perform one of it’s two<color=orange> randomly chose skills</color>. Targets are also randomly chosen.";
                break;
        }
    }

    /// <summary>
    /// Steps 1 to 3 leave the button, rotation and visibility as set earlier, so only the finger's
    /// X position and the panel move between steps.
    /// </summary>
    private void InnTutorialText(int index)
    {
        switch (index)
        {
            case 0:
                wantedPosition = new Vector2(0, 0);
                NBWantedPostion = new Vector2(0, 0);
                NBWantedWidthHeight = new Vector2(240, 135);
                FingerWantedPosition = new Vector2(0, 0);
                FingerRotationZ = 0;
                FingerActive = false;
                TutorialText.text = "Depending on how much you tip, the INN<color=orange> restores the life </color>of your heroes and<color=orange> randomly switches </color>some or all of them :";
                break;
            case 1:
                wantedPosition = new Vector2(40, -45);
                FingerWantedPosition = new Vector2(-42, 0);
                FingerRotationZ = 45;
                FingerActive = true;
                TutorialText.text = "The<color=orange> Straw Bed </color>switches<color=orange> all of your team</color>.";
                break;
            // Rotation 45 and FingerActive true carry over from case 1.
            case 2:
                wantedPosition = new Vector2(0, -45);
                FingerWantedPosition = new Vector2(23, 0);
                TutorialText.text = "The<color=orange> Wooden Bed </color>switches<color=orange> two </color>of your heroes.";
                break;
            case 3:
                wantedPosition = new Vector2(-40, -45);
                FingerWantedPosition = new Vector2(94, 0);
                TutorialText.text = "And the<color=orange> Royal Bed </color>switches only<color=orange> one </color>of your heroes.";
                break;
        }
    }

    /// <summary>
    /// Step 1 points the finger at (0, 30) while the panel moves down to (0, -30).
    /// </summary>
    private void MysteryTutorialText(int index)
    {
        switch (index)
        {
            case 0:
                wantedPosition = new Vector2(0, 0);
                NBWantedPostion = new Vector2(0, 0);
                NBWantedWidthHeight = new Vector2(240, 135);
                FingerWantedPosition = new Vector2(0, 0);
                FingerRotationZ = 0;
                FingerActive = false;
                TutorialText.text = "This is a<color=orange> Mystery Event </color>!";
                break;
            case 1:
                wantedPosition = new Vector2(0, -30f);
                FingerWantedPosition = new Vector2(0, 30);
                FingerRotationZ = 45;
                FingerActive = true;
                TutorialText.text = "Click here to discover what fate has in store for you :<color=orange> Treasure </color>or a<color=orange> Trap </color>!";
                break;
        }
    }

    /// <summary>
    /// No step sets FingerRotationZ after case 0, so the finger points at angle 0 in steps 1 to 3.
    /// </summary>
    private void OptionsTutorialText(int index)
    {
        switch (index)
        {
            case 0:
                wantedPosition = new Vector2(0, 0);
                NBWantedPostion = new Vector2(0, 0);
                NBWantedWidthHeight = new Vector2(240, 135);
                FingerWantedPosition = new Vector2(0, 0);
                FingerRotationZ = 0;
                FingerActive = false;
                TutorialText.text = "There are<color=orange> Game Options </color>!";
                break;
            // The three steps move the finger down one column at X 111 (Y 55, 35, 15) while the
            // panel follows with a slight offset.
            case 1:
                wantedPosition = new Vector2(20, 45);
                FingerWantedPosition = new Vector2(111, 55);
                FingerActive = true;
                TutorialText.text = "You can change the<color=orange> speed </color>of the game.";
                break;
            case 2:
                wantedPosition = new Vector2(20, 36);
                FingerWantedPosition = new Vector2(111, 35);
                FingerActive = true;
                TutorialText.text = "You can<color=orange> mute </color>the sound here.";
                break;
            case 3:
                wantedPosition = new Vector2(20, 16);
                FingerWantedPosition = new Vector2(111, 15);
                FingerActive = true;
                TutorialText.text = "This button is to<color=orange> surrender </color>.";
                break;

        }
    }

    /// <summary>
    /// The timer is cleared in case 0 so step 1's loop starts at its first target.
    /// </summary>
    private void BestiaryTutorialText(int index)
    {
        switch (index)
        {
            case 0:
                wantedPosition = new Vector2(0, 0);
                NBWantedPostion = new Vector2(0, 0);
                NBWantedWidthHeight = new Vector2(240, 135);
                FingerWantedPosition = new Vector2(0, 0);
                FingerRotationZ = 0;
                FingerTimer = 0;
                FingerActive = false;
                TutorialText.text = "This is the<color=orange> Bestiary </color>!";
                break;
            case 1:
                wantedPosition = new Vector2(0, 45);
                // A two-step loop of 0.75 s each (left at -80, then right at 80), resetting after
                // 1.5 s.
                FingerTimer += Time.deltaTime;
                if (FingerTimer < 0.75f)
                {
                    FingerWantedPosition = new Vector2(-80, -11);
                }
                else if (FingerTimer < 1.5f)
                {
                    FingerWantedPosition = new Vector2(80, -11);
                }
                else
                {
                    FingerTimer = 0;
                }
                FingerRotationZ = 45;
                FingerActive = true;
                TutorialText.text = "You can check<color=orange> how many monsters you’ve killed</color>. Unknown monsters are<color=orange> greyed out</color>.";
                break;
            // Only the finger is hidden; the panel stays at step 1's target (0, 45).
            case 2:
                FingerActive = false;
                TutorialText.text = "You get a reward once you’ve killed<color=orange> 100 ennemies </color>of the same type.";
                break;
        }
    }

    /// <summary>
    /// Case 0 clears the timer; steps 1 to 3 then all add to the same FingerTimer without clearing
    /// it.
    /// </summary>
    private void CustomizeTutorialText(int index)
    {
        switch (index)
        {
            case 0:
                wantedPosition = new Vector2(0, 0);
                NBWantedPostion = new Vector2(0, 0);
                NBWantedWidthHeight = new Vector2(240, 135);
                FingerWantedPosition = new Vector2(0, 0);
                FingerRotationZ = 0;
                FingerTimer = 0;
                FingerActive = false;
                TutorialText.text = "Welcome to the<color=orange> Customize Screen </color>!";
                break;
            case 1:
                wantedPosition = new Vector2(35.5f, 0);
                // A five-step loop, one target per second, resetting after 5 s.
                FingerTimer += Time.deltaTime;
                if (FingerTimer < 1)
                {
                    FingerWantedPosition = new Vector2(22, 40);
                }
                else if (FingerTimer < 2)
                {
                    FingerWantedPosition = new Vector2(45, 40);
                }
                else if (FingerTimer < 3)
                {
                    FingerWantedPosition = new Vector2(67, 40);
                }
                else if (FingerTimer < 4)
                {
                    FingerWantedPosition = new Vector2(89, 40);
                }
                else if (FingerTimer < 5)
                {
                    FingerWantedPosition = new Vector2(108, 40);
                }
                else
                {
                    FingerTimer = 0;
                }
                FingerRotationZ = 45;
                FingerActive = true;
                TutorialText.text = "You can choose a<color=orange> specific class </color>to customize.";
                break;
            case 2:
                wantedPosition = new Vector2(35.5f, 43);
                // The timer carries over from step 1 and may be anywhere from 0 to 5 s: at 4.2 s
                // the else branch resets it on the first frame, so the three-step loop then starts
                // at its first target. Rotation and visibility keep step 1's values.
                FingerTimer += Time.deltaTime;
                if (FingerTimer < 1)
                {
                    FingerWantedPosition = new Vector2(30, 0);
                }
                else if (FingerTimer < 2)
                {
                    FingerWantedPosition = new Vector2(60, 0);
                }
                else if (FingerTimer < 3)
                {
                    FingerWantedPosition = new Vector2(90, 0);
                }
                else
                {
                    FingerTimer = 0;
                }
                TutorialText.text = "You can apply a<color=orange> different hero skin </color>from the ones you’ve unlocked.";
                break;
            case 3:
                wantedPosition = new Vector2(35.5f, 0);
                // Again uses whatever timer step 2 left, which is below 3 s, so this five-step
                // loop keeps counting from there.
                FingerTimer += Time.deltaTime;
                if (FingerTimer < 1)
                {
                    FingerWantedPosition = new Vector2(19, -40);
                }
                else if (FingerTimer < 2)
                {
                    FingerWantedPosition = new Vector2(38, -40);
                }
                else if (FingerTimer < 3)
                {
                    FingerWantedPosition = new Vector2(57, -40);
                }
                else if (FingerTimer < 4)
                {
                    FingerWantedPosition = new Vector2(76, -40);
                }
                else if (FingerTimer < 5)
                {
                    FingerWantedPosition = new Vector2(94, -40);
                }
                else
                {
                    FingerTimer = 0;
                }
                TutorialText.text = "You can also change the<color=orange> background card</color>.";
                break;
            case 4:
                // The timer is no longer advanced; the finger is hidden and only the panel moves.
                wantedPosition = new Vector2(35.5f, -41.5f);
                FingerActive = false;
                TutorialText.text = "Each change are visible on this card.";
                break;
        }
    }

    /// <summary>
    /// Each press handles every flag that is on, in tutorial order, so one press can affect several
    /// tutorials. Because the card block sets flag 2, the level block below also runs during that
    /// press.
    /// </summary>
    public void OnNextTutorial()
    {
        if (Data.TutorialIndex[1])
        {
            // Hiding every phase first means at most one phase child of this tutorial is visible
            // after the press.
            foreach (GameObject obj in CardPhases)
            {
                obj.SetActive(false);
            }

            // With N children the first N presses show children 0 to N-1, and press N+1 reaches
            // this branch and ends the tutorial.
            if (indexCardTutorial >= CardTutorial.transform.childCount)
            {
                // The card is again looked up by name; this undoes the flag that CardTutorialText
                // case 1 kept setting.
                GameObject.Find("Card_0").GetComponent<Card>().cardClicked = false;
                NextButton.gameObject.SetActive(false);
                Finger.SetActive(false);
                CardTutorial.SetActive(false);
                Data.TutorialIndex[1] = false;
                // Turns on the next tutorial, so on the next frame Update shows the button again
                // and renders the level text, even though it was hidden a few lines above.
                Data.TutorialIndex[2] = true;
                // Sends the panel away, but for the card tutorial the level step's text method
                // overwrites this target on the next Update.
                wantedPosition = new Vector2(0, 200f);
            }
            else
            {
                // The phase is shown before the index is raised, so the text method's case k
                // always goes with child k-1.
                CardPhases[indexCardTutorial].SetActive(true);
                indexCardTutorial++;
            }
        }

        if (Data.TutorialIndex[2])
        {
            foreach (GameObject obj in LevelPhases)
            {
                obj.SetActive(false);
            }

            // This check is reached in the same press that ended the card tutorial, with the index
            // still 0, so that press also shows level phase 0.
            if (indexLevelTutorial >= LevelTutorial.transform.childCount)
            {
                NextButton.gameObject.SetActive(false);
                Finger.SetActive(false);
                FingerActive = false;
                LevelTutorial.SetActive(false);
                Data.TutorialIndex[2] = false;
                wantedPosition = new Vector2(0, 200f);
            }
            else
            {
                LevelPhases[indexLevelTutorial].SetActive(true);
                indexLevelTutorial++;
            }
        }

        // Ending the battle tutorial records entry 0 in Data.TutorialPassed; the inn, mystery and
        // level tutorials record no entry.
        if (Data.TutorialIndex[3])
        {
            foreach (GameObject obj in BattlePhases)
            {
                obj.SetActive(false);
            }

            if (indexBattleTutorial >= BattleTutorial.transform.childCount)
            {
                NextButton.gameObject.SetActive(false);
                Finger.SetActive(false);
                FingerActive = false;
                BattleTutorial.SetActive(false);
                Data.TutorialIndex[3] = false;
                // Each of the battle, options, bestiary and customize tutorials sets its own
                // TutorialPassed entry, 0 through 3.
                Data.TutorialPassed[0] = true;
                wantedPosition = new Vector2(0, 200f);
            }
            else
            {
                BattlePhases[indexBattleTutorial].SetActive(true);
                indexBattleTutorial++;
            }
        }

        if (Data.TutorialIndex[4])
        {
            foreach (GameObject obj in InnPhases)
            {
                obj.SetActive(false);
            }

            if (indexInnTutorial >= InnTutorial.transform.childCount)
            {
                NextButton.gameObject.SetActive(false);
                Finger.SetActive(false);
                FingerActive = false;
                InnTutorial.SetActive(false);
                Data.TutorialIndex[4] = false;
                wantedPosition = new Vector2(0, 200f);
            }
            else
            {
                InnPhases[indexInnTutorial].SetActive(true);
                indexInnTutorial++;
            }
        }

        // Same advance-or-finish pattern as the blocks above, ending without a TutorialPassed
        // entry.
        if (Data.TutorialIndex[5])
        {
            foreach (GameObject obj in MysteryPhases)
            {
                obj.SetActive(false);
            }

            if (indexMysteryTutorial >= MysteryTutorial.transform.childCount)
            {
                NextButton.gameObject.SetActive(false);
                Finger.SetActive(false);
                FingerActive = false;
                MysteryTutorial.SetActive(false);
                Data.TutorialIndex[5] = false;
                wantedPosition = new Vector2(0, 200f);
            }
            else
            {
                MysteryPhases[indexMysteryTutorial].SetActive(true);
                indexMysteryTutorial++;
            }
        }

        if (Data.TutorialIndex[6])
        {
            foreach (GameObject obj in OptionsPhases)
            {
                obj.SetActive(false);
            }

            if (indexOptionsTutorial >= OptionsTutorial.transform.childCount)
            {
                NextButton.gameObject.SetActive(false);
                Finger.SetActive(false);
                FingerActive = false;
                OptionsTutorial.SetActive(false);
                Data.TutorialIndex[6] = false;
                Data.TutorialPassed[1] = true;
                wantedPosition = new Vector2(0, 200f);
            }
            else
            {
                OptionsPhases[indexOptionsTutorial].SetActive(true);
                indexOptionsTutorial++;
            }
        }

        // This ending branch hides the finger directly but leaves FingerActive unchanged, and
        // Update reapplies FingerActive every frame.
        if (Data.TutorialIndex[7])
        {
            foreach (GameObject obj in BestiaryPhases)
            {
                obj.SetActive(false);
            }

            if (indexBestiaryTutorial >= BestiaryTutorial.transform.childCount)
            {
                NextButton.gameObject.SetActive(false);
                Finger.SetActive(false);
                BestiaryTutorial.SetActive(false);
                Data.TutorialIndex[7] = false;
                // Entry 2 marks the bestiary tutorial as passed.
                Data.TutorialPassed[2] = true;
                wantedPosition = new Vector2(0, 200f);
            }
            else
            {
                BestiaryPhases[indexBestiaryTutorial].SetActive(true);
                indexBestiaryTutorial++;
            }
        }

        // Last block in the press; like the bestiary branch, its ending leaves FingerActive as the
        // text method last set it.
        if (Data.TutorialIndex[8])
        {
            foreach (GameObject obj in CustomizePhases)
            {
                obj.SetActive(false);
            }

            if (indexCustomizeTutorial >= CustomizeTutorial.transform.childCount)
            {
                NextButton.gameObject.SetActive(false);
                Finger.SetActive(false);
                CustomizeTutorial.SetActive(false);
                Data.TutorialIndex[8] = false;
                // Entry 3 marks the customize tutorial as passed.
                Data.TutorialPassed[3] = true;
                wantedPosition = new Vector2(0, 200f);
            }
            else
            {
                CustomizePhases[indexCustomizeTutorial].SetActive(true);
                indexCustomizeTutorial++;
            }
        }
    }
}
