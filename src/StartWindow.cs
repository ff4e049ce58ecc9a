/*
 * Runs the main menu and its shop. Start publishes the inspector's skin and background sprites
 * into Data; SkinClass holds the thirteen class arrays in the fixed order that Data.UnlockClass
 * indices are matched against. Open reads the save file if one exists and sets up the buttons.
 * NewGame, Bestiary and Customize only set a flag and disable the buttons, and Update then fades
 * out for one second before switching windows. The shop handlers spend Data.Golds on a random
 * locked skin or background, save at once and show a panel with the unlocked sprite.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class StartWindow : GenericWindow {
    /// <summary>
    /// Reset in Open, so each visit gets a full one-second fade.
    /// </summary>
    public float _time;
    private bool _onNewGame;
    private bool _onBestiary;
    private bool _onCustomize;

    [SerializeField]
    private UnityEngine.UI.Button[] StartWindowButtons;

    [SerializeField]
    private UnityEngine.UI.Button[] ShopWindowButtons;

    [SerializeField]
    private GameObject[] Coils;

    [SerializeField]
    private UnityEngine.UI.Image SkinUnlocked;

    [SerializeField]
    private UnityEngine.UI.Image BackgroundUnlocked;

    public Sprite[] BarbarianSkins;
    public Sprite[] BardSkins;
    public Sprite[] BuffoonSkins;
    public Sprite[] CrookSkins;
    public Sprite[] DogSkins;
    public Sprite[] MageSkins;
    public Sprite[] PaladinSkins;
    public Sprite[] PlagueSkins;
    public Sprite[] PriestSkins;
    public Sprite[] RogueSkins;
    public Sprite[] SaboteurSkins;
    public Sprite[] VampireSkins;
    public Sprite[] WarriorSkins;

    [SerializeField]
    private Sprite[] BackgroundSprites;

    // Use this for initialization
    private void Start() {
        FindObjectOfType<AudioManager>().Play("MENU");
        Data.BarbarianSkins = BarbarianSkins;
        Data.BardSkins = BardSkins;
        Data.BuffoonSkins = BuffoonSkins;
        Data.CrookSkins = CrookSkins;
        Data.DogSkins = DogSkins;
        Data.MageSkins = MageSkins;
        Data.PaladinSkins = PaladinSkins;
        Data.PlagueSkins = PlagueSkins;
        Data.PriestSkins = PriestSkins;
        Data.RogueSkins = RogueSkins;
        Data.SaboteurSkins = SaboteurSkins;
        Data.VampireSkins = VampireSkins;
        Data.WarriorSkins = WarriorSkins;


        // This order gives each class its index, from 0 for Barbarian to 12 for Warrior. OpenSkin
        // looks sprites up as SkinClass[class][skin].
        Data.SkinClass = new Sprite[13][];
        Data.SkinClass[0] = Data.BarbarianSkins;
        Data.SkinClass[1] = Data.BardSkins;
        Data.SkinClass[2] = Data.BuffoonSkins;
        Data.SkinClass[3] = Data.CrookSkins;
        Data.SkinClass[4] = Data.DogSkins;
        Data.SkinClass[5] = Data.MageSkins;
        Data.SkinClass[6] = Data.PaladinSkins;
        Data.SkinClass[7] = Data.PlagueSkins;
        Data.SkinClass[8] = Data.PriestSkins;
        Data.SkinClass[9] = Data.RogueSkins;
        Data.SkinClass[10] = Data.SaboteurSkins;
        Data.SkinClass[11] = Data.VampireSkins;
        Data.SkinClass[12] = Data.WarriorSkins;
        Data.SkinBackground = BackgroundSprites;

    }

    public override void Open()
    {
        _time = 0;
        _onNewGame = false;
        _onBestiary = false;
        _onCustomize = false;

        Data.SaveFound = File.Exists(Application.persistentDataPath + "/savedGames.gd");
        // The menu shows the saved run: its level, gold and unlocks.
        if (Data.SaveFound) SaveLoad.Load();

        foreach (Button button in StartWindowButtons)
        {
            button.interactable = true;
            // Buttons other than "New Game" stay hidden until TutorialIndex[0] is set.
            if (button.name != "New Game")
            {
                button.gameObject.SetActive(Data.TutorialIndex[0]);
            }
        }

        // The first button reads "Continue" once the loaded Data.Level is above 1.
        StartWindowButtons[0].GetComponentInChildren<Text>().text = Data.Level > 1 ? "Continue" : "New Game";

        Data.DeployedGold = Data.TutorialIndex[0];

        base.Open();

        return;

    }

    private void Update()
    {
        // Pressing A adds 1000 gold and writes the save immediately.
        if (Input.GetKeyDown(KeyCode.A))
        {
            Data.Golds += 1000;
            SaveLoad.Save();
        }

        // The shop buttons are only checked while the BuyCoil panel is showing.
        LockClassButton(Array.Find(Coils, o => o.name == "BuyCoil").activeSelf);
        LockCardButton(Array.Find(Coils, o => o.name == "BuyCoil").activeSelf);

        StartWindowTransitions(_onNewGame, _onBestiary, _onCustomize);
    }

    /// <summary>
    /// Only one flag is acted on, in the order new game, bestiary, customize; with none set, the
    /// shared transition runs the other way. Once _time reaches one second, OnNextWindow receives
    /// the target's zero-based index, which is its enum value minus one.
    /// </summary>
    private void StartWindowTransitions(bool newGame, bool bestiary, bool customize)
    {
        if (newGame)
        {
            _time += Time.deltaTime;

            if (_time < 1f)
            {
                GameFcts.Transition(false);
            }
            else
            {
                OnNextWindow((int)Windows.GameWindow - 1);
            }
        }
        else if (bestiary)
        {
            _time += Time.deltaTime;

            if (_time < 1f)
            {
                GameFcts.Transition(false);
            }
            else
            {
                OnNextWindow((int)Windows.HFWindow - 1);
            }
        }
        else if (customize)
        {
            _time += Time.deltaTime;

            if (_time < 1f)
            {
                GameFcts.Transition(false);
            }
            else
            {
                OnNextWindow((int)Windows.CustomizeWindow - 1);
            }
        }
        else
        {
            GameFcts.Transition(true);
        }
    }

    private void LockClassButton(bool check)
    {
        if (!check) return;
        

        // The class-skin button is disabled and tinted red only when every entry of all thirteen
        // UnlockClass arrays is true.
        if (!GameFcts.AreAllTrue(Data.UnlockClass[0])
            || !GameFcts.AreAllTrue(Data.UnlockClass[1])
            || !GameFcts.AreAllTrue(Data.UnlockClass[2])
            || !GameFcts.AreAllTrue(Data.UnlockClass[3])
            || !GameFcts.AreAllTrue(Data.UnlockClass[4])
            || !GameFcts.AreAllTrue(Data.UnlockClass[5])
            || !GameFcts.AreAllTrue(Data.UnlockClass[6])
            || !GameFcts.AreAllTrue(Data.UnlockClass[7])
            || !GameFcts.AreAllTrue(Data.UnlockClass[8])
            || !GameFcts.AreAllTrue(Data.UnlockClass[9])
            || !GameFcts.AreAllTrue(Data.UnlockClass[10])
            || !GameFcts.AreAllTrue(Data.UnlockClass[11])
            || !GameFcts.AreAllTrue(Data.UnlockClass[12]))
        {
            return;
        }

        

        var buttonClass = Array.Find(ShopWindowButtons, button => button.name == "VerticalLayout_Class");
        buttonClass.interactable = false;
        buttonClass.GetComponent<Image>().color = Color.red;

        return;
    }

    private void LockCardButton(bool check)
    {
        if (!check) return;

        // Backgrounds follow the same rule: the card button locks once every background is
        // unlocked.
        if (!GameFcts.AreAllTrue(Data.UnlockBackgrounds))
        {
            return;
        }

        var buttonCard = Array.Find(ShopWindowButtons, button => button.name == "VerticalLayout_Card");
        buttonCard.interactable = false;
        buttonCard.GetComponent<Image>().color = Color.red;

        return;
    }

    public void NewGame()
    {
        _onNewGame = true;

        foreach (Button button in StartWindowButtons)
        {
            button.interactable = false;
        }
    }

    public void Bestiary()
    {
        _onBestiary = true;

        foreach (Button button in StartWindowButtons)
        {
            button.interactable = false;
        }
    }

    public void Customize()
    {
        _onCustomize = true;
        foreach (Button button in StartWindowButtons)
        {
            button.interactable = false;
        }
    }

    public void OpenBuy()
    {
        Array.Find(Coils, o => o.name == "BuyCoil").SetActive(true);
    }

    public void CloseBuy()
    {
        Array.Find(Coils, o => o.name == "BuyCoil").SetActive(false);
    }

    public void OpenSkin()
    {
        if (Data.Golds < 250)
        {
            return;
        }
        Data.Golds -= 250;
        ShopAnimation();
        // Gold is taken before the draw. The skin index is 1 or 2, because integer Random.Range
        // excludes its maximum and index 0 is never drawn. Both indices are redrawn until they
        // land on a skin that is still locked.
        int index = Random.Range(0, Data.UnlockClass.Length);
        int secondIndex = Random.Range(1, 3);
        while (Data.UnlockClass[index][secondIndex])
        {
            index = Random.Range(0, Data.UnlockClass.Length);
            secondIndex = Random.Range(1, 3);
        }
        Data.UnlockClass[index][secondIndex] = true;
        SaveLoad.Save();
        Array.Find(Coils, o => o.name == "SkinCoil").SetActive(true);
        SkinUnlocked.sprite = Data.SkinClass[index][secondIndex];
    }

    public void CloseSkin()
    {
        Array.Find(Coils, o => o.name == "SkinCoil").SetActive(false);
    }

    public void OpenBg()
    {
        if (Data.Golds < 1000)
        {
            return;
        }
        Data.Golds -= 1000;
        ShopAnimation();
        int index = Random.Range(0, Data.UnlockBackgrounds.Length);
        // The loop ends only on an entry that is still false. With every background unlocked it
        // would not end, and LockCardButton disables the button in that case.
        while (Data.UnlockBackgrounds[index])
        {
            index = Random.Range(0, Data.UnlockBackgrounds.Length);
        }
        Data.UnlockBackgrounds[index] = true;
        SaveLoad.Save();
        Array.Find(Coils, o => o.name == "BackgroundCoil").SetActive(true);
        BackgroundUnlocked.sprite = BackgroundSprites[index];
    }

    public void CloseBg()
    {
        Array.Find(Coils, o => o.name == "BackgroundCoil").SetActive(false);
    }

    public void OpenClass()
    {
        // 10000 gold is needed to open the panel but is not deducted here. Data.DeployedGold is
        // cleared while the panel is open, and CloseClass sets it back.
        if (Data.Golds < 10000)
        {
            return;
        }
        Data.DeployedGold = false;
        Array.Find(Coils, o => o.name == "CreateCoil").SetActive(true);
    }

    public void CloseClass()
    {
        Data.DeployedGold = true;
        Array.Find(Coils, o => o.name == "CreateCoil").SetActive(false);
    }

    public void ShopAnimation()
    {
        // Loads the shop effect prefab from Resources and parents it under AnimationShop with
        // worldPositionStays false, so it keeps its own local position and scale inside that
        // object.
        AnimatedEffect clone = Instantiate(Resources.Load<AnimatedEffect>("Prefabs/Effects/ShopEffect"));
        clone.transform.SetParent(GameObject.Find("Canvas/StartWindow/AnimationShop").transform, false);
    }
}
