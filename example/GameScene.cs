// The engine's part of the game: builds in code the objects that the scripts expect (the scene),
// registers the resources they load, starts the scene, steps frames and takes clicks.
// Art is blank (named sprites) and clips are silent.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GameSettings
{
    /// <summary>
    /// When set, UnityEngine.Random is seeded with it before the scene is built; left null, the
    /// generator is not seeded here.
    /// </summary>
    public int? Seed;
    /// <summary>
    /// Replaces Application.persistentDataPath when not null.
    /// </summary>
    public string SaveFolder;
    /// <summary>
    /// Copied into the BASE_URL field of the form component in the start window's create panel.
    /// </summary>
    public string FormUrl = "http://127.0.0.1:8765/formResponse";
    /// <summary>
    /// Compared with each window's type name to choose the manager's first window; a name that
    /// matches none gives index -1.
    /// </summary>
    public string FirstWindow = "StartWindow";
}

public class GameScene
{
    /// <summary>
    /// Thirteen class names: the start window gets a "&lt;class&gt;Skins" field for each, and the
    /// customize window gets a button for each.
    /// </summary>
    public static readonly string[] Classes = { "Barbarian", "Bard", "Buffoon", "Crook", "Dog", "Mage", "Paladin", "Plague", "Priest", "Rogue", "Saboteur", "Vampire", "Warrior" };
    /// <summary>
    /// The music entries of Audio.sounds, and the only ones that loop.
    /// </summary>
    private static readonly string[] Music = { "MENU", "BATTLE", "VICTORY", "GAME OVER", "EVENTS", "WAITING", "INN", "TRAP", "TREASURE" };
    /// <summary>
    /// Each name becomes an effect prefab registered at Prefabs/Effects/&lt;name&gt;Effect.
    /// </summary>
    private static readonly string[] Effects = ("Attack Axe Rage Nova Slap Present Bite Revenge Fireball IceRain Hammer Heal Vaccine Virus DoubleStab Smoke Explosion " +
        "BloodExplosion DoubleHit Shield BowShot Paw StormBones Bzzz DarkCare DeathBite CommonBite OneShot Venimous BonesWave Red DarkProphety DoomedCoin CursedTreasure Fraud Shop").Split(' ');

    public GameObject Canvas;
    public WindowManager Manager;
    public AudioManager Audio;
    /// <summary>
    /// Receives each new text of the message window with its markup stripped; by default it prints
    /// the text after "&gt; ".
    /// </summary>
    public Action<string> OnMessage = text => Console.WriteLine("> " + text);
    /// <summary>
    /// The message window's Text, read by Step after every frame.
    /// </summary>
    private Text _message;
    /// <summary>
    /// The last text passed to OnMessage, so a message stays unreported while it is unchanged.
    /// </summary>
    private string _lastMessage = string.Empty;

    /// <summary>
    /// Scene.Reset runs first, then the seed and the save folder are applied, all before BuildScene
    /// makes any object.
    /// </summary>
    public static GameScene Build(GameSettings settings)
    {
        Scene.Reset();
        if (settings.Seed.HasValue) UnityEngine.Random.InitState(settings.Seed.Value);
        if (settings.SaveFolder != null) Application.persistentDataPath = settings.SaveFolder;
        var scene = new GameScene();
        scene.BuildScene(settings);
        return scene;
    }

    /// <summary>
    /// Called after Build and before any stepping, as Program does.
    /// </summary>
    public void Start()
    {
        Scene.Begin();
    }

    public void Step()
    {
        // A frame runs first, then the message is checked. Changes count only while the message
        // window is active in the hierarchy. A text changed while the window was hidden is
        // reported when the window shows again, if it differs from the last one reported.
        Scene.Step();
        if (_message.gameObject.activeInHierarchy && _message.text != _lastMessage)
        {
            _lastMessage = _message.text;
            OnMessage(Plain(_lastMessage));
        }
    }

    public void Wait(float seconds)
    {
        // Seconds become a frame count by rounding. With a frame time of 0.02, Wait(0.5) runs 25
        // frames. Zero, a negative value or anything under half a frame runs none.
        for (int i = (int)Math.Round(seconds / Scene.FrameTime); i > 0; i--) Step();
    }

    /// <summary>
    /// Clicks the active button found as GameObject.Find finds name; "Hand[1]" names the second
    /// child of Hand. Only a button that can be clicked takes it.
    /// </summary>
    public bool Click(string name)
    {
        // Find may give null or an object without a Button; in both cases clicked stays false.
        Button button = Find(name)?.GetComponent<Button>();
        // Click is called only on a found button, and its result tells whether the click was
        // taken.
        bool clicked = button != null && button.Click();
        // A frame runs even when the click was not taken, so a failed click still advances time.
        Step();
        return clicked;
    }

    public void Key(string key)
    {
        // Enum.Parse with ignoreCase accepts "a" as well as "A". An unknown name throws
        // ArgumentException before any frame runs.
        Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), key, true));
        Step();
    }

    /// <summary>
    /// An input field takes the value as text. A slider takes a number parsed with the invariant
    /// culture, so "0.5" works in any locale. An object with both is handled as an input field.
    /// With neither, false is returned and no frame runs. A slider value that is not a number
    /// throws FormatException.
    /// </summary>
    public bool Set(string name, string value)
    {
        GameObject target = Find(name);
        InputField field = target?.GetComponent<InputField>();
        Slider slider = target?.GetComponent<Slider>();
        if (field != null) field.text = value;
        else if (slider != null) slider.value = float.Parse(value, CultureInfo.InvariantCulture);
        else return false;
        Step();
        return true;
    }

    public static GameObject Find(string name)
    {
        // A name that ends in a bracketed number picks a child by index: "Hand[1]" finds Hand and
        // returns its child at index 1. Any other name, including one with brackets elsewhere,
        // goes straight to GameObject.Find.
        Match m = Regex.Match(name, @"^(.*)\[(\d+)\]$");
        if (!m.Success) return GameObject.Find(name);
        GameObject parent = GameObject.Find(m.Groups[1].Value);
        // Digits too many for an int make int.Parse throw OverflowException.
        int index = int.Parse(m.Groups[2].Value);
        // A missing parent or an index past the last child gives null rather than an exception.
        return parent != null && index < parent.transform.childCount ? parent.transform.GetChild(index).gameObject : null;
    }

    /// <summary>
    /// The open windows and panels with their visible texts and buttons, and the sounds playing.
    /// </summary>
    public string Show()
    {
        var sb = new StringBuilder();
        // Only direct children of the canvas are reported as panels, in child order, and Describe
        // expands each one.
        foreach (Transform panel in Canvas.transform)
        {
            // A panel switched off is left out with everything it holds.
            if (!panel.gameObject.activeSelf) continue;
            var lines = new List<string>();
            Describe(panel, lines);
            // A window with nothing to list still shows its name, so an open but empty window
            // stays visible. Other empty panels are dropped.
            if (lines.Count == 0 && panel.GetComponent<GenericWindow>() == null) continue;
            sb.AppendLine("[" + panel.name + "]");
            foreach (string line in lines) sb.AppendLine("  " + line);
        }
        sb.AppendLine($"time scale: {Time.timeScale}");
        // Lists only sources that are playing. A muted source still plays and is marked "(muted)".
        sb.AppendLine("sounds: " + string.Join(", ", Audio.sounds.Where(s => s.source.isPlaying).Select(s => s.name + (s.source.mute ? " (muted)" : ""))));
        return sb.ToString();
    }

    /// <summary>
    /// Adds at most one line per object, tested in this order: button, enabled non-empty text
    /// within 100 units of y 0, enabled image, input field, slider, effect. It then recurses into
    /// the children whatever was chosen, but skips an inactive object and everything below it. A
    /// button with a Text child therefore gives a button line followed by the child's text line.
    /// </summary>
    private static void Describe(Transform t, List<string> lines)
    {
        if (!t.gameObject.activeSelf) return;
        Button button = t.GetComponent<Button>();
        Text text = t.GetComponent<Text>();
        Image image = t.GetComponent<Image>();
        Slider slider = t.GetComponent<Slider>();
        // look holds the sprite name and any tint other than white. An action button gives "
        // sprite=Action", and once grayed out it also shows its color.
        string look = (image?.sprite != null ? $" sprite={image.sprite.name}" : "") + (image != null && !image.color.Equals(Color.white) ? $" color={image.color}" : "");
        // In a button line, "raised" marks a Card whose cardClicked is true. In a text line, line
        // breaks become " | " so each text stays on one line.
        if (button != null)
            lines.Add($"button \"{t.name}\" {(button.enabled && button.interactable ? "clickable" : "off")}{look}" + (t.GetComponent<Card>()?.cardClicked == true ? " raised" : ""));
        else if (text != null && text.enabled && text.text.Length > 0 && Math.Abs(t.position.y) <= 100)
            lines.Add($"{t.name}: {Plain(text.text).Replace("\n", " | ")}");
        else if (image != null && image.enabled)
            lines.Add($"image \"{t.name}\"{look}");
        else if (t.GetComponent<InputField>() is InputField field)
            lines.Add($"input \"{t.name}\" at y {t.position.y:0}: {field.text}");
        else if (slider != null)
            lines.Add($"slider \"{t.name}\" {slider.value:0.00}");
        else if (t.GetComponent<AnimatedEffect>() != null)
            lines.Add("effect " + t.name);
        foreach (Transform child in t) Describe(child, lines);
    }

    public static string Plain(string text)
    {
        // Removes anything in angle brackets, so "<b>Hit</b> 5" becomes "Hit 5"; null becomes an
        // empty string.
        return Regex.Replace(text ?? string.Empty, "<[^>]+>", string.Empty);
    }

    // ---- building -------------------------------------------------------------------------

    private static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        // With no parent the object stays at the top level.
        var go = new GameObject(name);
        // worldPositionStays false keeps the local values, and the given x and y are then set
        // relative to the parent.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    private static Sprite Art(string name)
    {
        // A sprite whose only content is its name, which Show prints as sprite=<name>.
        return new Sprite { name = name };
    }

    private static Text MakeText(string name, GameObject parent, string text = "")
    {
        Text t = Make(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    private static Image MakeImage(string name, GameObject parent, bool material = false)
    {
        Image image = Make(name, parent).AddComponent<Image>();
        image.sprite = Art(name);
        // When asked for, the material is named after the image as well.
        if (material) image.material = new Material(name);
        return image;
    }

    private static Button MakeButton(string name, GameObject parent, UnityAction onClick, float x = 0, float y = 0)
    {
        GameObject go = Make(name, parent, x, y);
        // The sprite carries the button's own name, so Show reports the button under that name.
        go.AddComponent<Image>().sprite = Art(name);
        Button button = go.AddComponent<Button>();
        // A null handler leaves the button without a listener. Callers use this when the handler
        // lives on a component they attach afterwards.
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    private static void Set(object target, string field, object value)
    {
        // Finds a field by name, public or private, on the target's runtime type. A name that is
        // not there makes GetField return null and the SetValue call throw NullReferenceException.
        // A value of the wrong type makes SetValue throw ArgumentException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    private static T Window<T>(GameObject canvas) where T : GenericWindow, new()
    {
        // The window object is named after its type and gets the canvas's 240 by 135 size.
        GameObject go = Make(typeof(T).Name, canvas);
        ((RectTransform)go.transform).sizeDelta = new Vector2(240, 135);
        return go.AddComponent<T>();
    }

    private void BuildScene(GameSettings settings)
    {
        // Resources are registered first because BuildOptions loads option button sprites through
        // Resources.Load.
        RegisterResources();

        GameObject camera = Make("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<SimpleBlit>().TransitionMaterial = new Material("Transition");
        Make("EventSystem").AddComponent<EventSystem>();
        Audio = Make("AudioManager").AddComponent<AudioManager>();
        // The nine music entries loop and the eight effect sounds do not; each clip lasts one
        // second. AudioManager.Awake makes one source per entry, so this array must be filled
        // before Awake runs.
        Audio.sounds = Music.Concat(new[] { "FootStep_In", "FootStep_Out", "Card_On", "Card_Off", "Event_Slide", "Event_Choice", "Menu_Enter", "Menu_Return" })
            .Select(n => new Sound { name = n, clip = new AudioClip { name = n, length = 1f }, loop = Music.Contains(n) }).ToArray();

        Canvas = Make("Canvas");
        ((RectTransform)Canvas.transform).sizeDelta = new Vector2(240, 135);
        // Templates go onto the canvas before any window is built, because BuildHFWindow reads
        // them from there.
        LoadTemplates(Canvas.AddComponent<Templates>());
        Manager = Canvas.AddComponent<WindowManager>();

        // The order matters. windows[5] and windows[8] are taken below as the battle and message
        // windows, and Manager.firstWindow is an index into this list.
        var windows = new List<GenericWindow>
        {
            BuildStartWindow(settings), BuildHFWindow(), BuildGameWindow(), BuildLevelWindow(), BuildMapWindow(),
            BuildBattleWindow(), BuildInnWindow(), BuildStatsWindow(), BuildMessageWindow(), BuildGameOverWindow(),
            BuildMystery<TreasureWindow>(), BuildMystery<TrapWindow>(), BuildCustomizeWindow(), BuildKeyboardWindow()
        };
        Manager.windows = windows.ToArray();
        // FindIndex gives -1 when no window type has the configured name.
        Manager.firstWindow = windows.FindIndex(w => w.GetType().Name == settings.FirstWindow);
        // The message window's only Text, which Step watches.
        _message = windows[8].GetComponentInChildren<Text>();

        Make("OverCoil", Canvas).AddComponent<Image>();
        // The options and tutorial objects are made after the windows, so they come later among
        // the canvas's children.
        BuildOptions((BattleWindow)windows[5]);
        BuildTutorial();
    }

    private static void RegisterResources()
    {
        // Each prefab is registered under the path the scripts load it by.
        Resources.Register("Prefabs/Managers/ShakeManager", Make("ShakeManager").AddComponent<ShakeManager>().gameObject);
        // Each text prefab is a root holding a child named Text, with a Text and an Animator whose
        // one-second clip bears the prefab's name. The root's AnimatedText points at that
        // Animator.
        foreach (string name in new[] { "FloatingText", "CircleText", "SlideText", "HealText", "BoostText", "DownText" })
        {
            GameObject root = Make(name + "Parent");
            GameObject child = Make("Text", root);
            child.AddComponent<Text>();
            Animator animator = child.AddComponent<Animator>();
            animator.clip = new AnimationClip { name = name, length = 1f };
            root.AddComponent<AnimatedText>().Animator = animator;
            Resources.Register("Prefabs/AnimatedTexts/" + name + "Parent", root);
        }
        foreach (string name in Effects)
        {
            GameObject root = Make(name + "Effect");
            // Each effect root gets a Particles child holding its ParticleSystem.
            root.AddComponent<AnimatedEffect>().ParticleSystem = Make("Particles", root).AddComponent<ParticleSystem>();
            // Only the Attack effect gets the nested S_extreme_side and Rune_triangle renderer
            // with a Rune material.
            if (name == "Attack") Make("Rune_triangle", Make("S_extreme_side", root)).AddComponent<Renderer>().material = new Material("Rune");
            Resources.Register("Prefabs/Effects/" + name + "Effect", root);
        }
        // The option button sprites; BuildOptions loads two of them.
        foreach (string name in new[] { "Button_Up", "Button_Down", "Button_SoundOn", "Button_SoundOff", "Button_Play01", "Button_Play02", "Button_Play03" })
            Resources.Register("Artwork/OptionsButtons/" + name, Art(name));
    }

    /// <summary>
    /// Fills the templates from the data file that ships with the game.
    /// </summary>
    private static void LoadTemplates(Templates templates)
    {
        using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Templates.json")));
        // Read is a local function over the parsed document. ToArray makes each array complete
        // while doc is still open, before the using declaration disposes it at the method's end.
        Actor[] Read(string set) => doc.RootElement.GetProperty(set).EnumerateArray().Select(e =>
        {
            Actor actor = ScriptableObject.CreateInstance<Actor>();
            // A missing property makes GetProperty throw KeyNotFoundException. Every entry
            // therefore needs name, hero, color, level, health, maxHealth, attack and spells.
            actor.name = e.GetProperty("name").GetString();
            actor.hero = e.GetProperty("hero").GetBoolean();
            // The color is written "#RRGGBB". Characters 1–2, 3–4 and 5–6 are read as hex bytes,
            // so "#FF8000" gives 255, 128 and 0, and alpha is always 255. A shorter string makes
            // Substring throw.
            string hex = e.GetProperty("color").GetString();
            actor.color = new Color32(Convert.ToByte(hex.Substring(1, 2), 16), Convert.ToByte(hex.Substring(3, 2), 16), Convert.ToByte(hex.Substring(5, 2), 16), 255);
            actor.level = e.GetProperty("level").GetInt32();
            actor.health = e.GetProperty("health").GetInt32();
            actor.maxHealth = e.GetProperty("maxHealth").GetInt32();
            actor.attack = e.GetProperty("attack").GetInt32();
            actor.sprite = Art(actor.name);
            actor.enhancedSprite = Art(actor.name + " enhanced");
            // Each spell gets only a name and a description.
            actor.spells = e.GetProperty("spells").EnumerateArray().Select(s =>
            {
                AttackBattleAction spell = ScriptableObject.CreateInstance<AttackBattleAction>();
                spell.name = s.GetProperty("name").GetString();
                spell.description = s.GetProperty("description").GetString();
                return spell;
            }).ToArray();
            return actor;
        }).ToArray();
        // The root object must hold heroes, monsters and bosses arrays.
        templates.playerTemplate = Read("heroes");
        templates.monsterTemplate = Read("monsters");
        templates.bossTemplate = Read("bosses");
    }

    private StartWindow BuildStartWindow(GameSettings settings)
    {
        var window = Window<StartWindow>(Canvas);
        GameObject buttons = Make("StartWindowButtons", window.gameObject);
        // Only New Game gets a label child.
        Button newGame = MakeButton("New Game", buttons, window.NewGame);
        MakeText("Text", newGame.gameObject, "New Game");
        // Array order: New Game, Bestiary, Customize, Shop.
        Set(window, "StartWindowButtons", new[] { newGame, MakeButton("Bestiary", buttons, window.Bestiary), MakeButton("Customize", buttons, window.Customize), MakeButton("Shop", buttons, window.OpenBuy) });

        GameObject buy = Make("BuyCoil", window.gameObject);
        // The three shop buttons open the skin, background and class panels, in that order.
        Set(window, "ShopWindowButtons", new[] { MakeButton("VerticalLayout_Class", buy, window.OpenSkin), MakeButton("VerticalLayout_Card", buy, window.OpenBg), MakeButton("CreateClass", buy, window.OpenClass) });
        MakeButton("CloseBuy", buy, window.CloseBuy);
        GameObject skin = Make("SkinCoil", window.gameObject);
        Set(window, "SkinUnlocked", MakeImage("SkinUnlocked", skin));
        MakeButton("CloseSkin", skin, window.CloseSkin);
        GameObject background = Make("BackgroundCoil", window.gameObject);
        Set(window, "BackgroundUnlocked", MakeImage("BackgroundUnlocked", background));
        MakeButton("CloseBg", background, window.CloseBg);
        GameObject create = Make("CreateCoil", window.gameObject);
        // CreateCoil is given the layout that holds the input fields, plus a slider.
        CreateCoil createCoil = create.AddComponent<CreateCoil>();
        createCoil.LayoutToMove = (RectTransform)Make("LayoutToMove", create).transform;
        createCoil.Slider = Make("Slider", create).AddComponent<Slider>();
        SendMonsterToGoogle form = create.AddComponent<SendMonsterToGoogle>();
        // Each input object goes into the form component's field of the same name.
        foreach (string field in new[] { "Alias", "Name", "Spell_1", "Desc_1", "Spell_2", "Desc_2" })
        {
            GameObject input = Make(field, createCoil.LayoutToMove.gameObject);
            input.AddComponent<InputField>();
            Set(form, field, input);
        }
        Set(form, "BASE_URL", settings.FormUrl);
        MakeButton("Send", create, form.Send);
        MakeButton("CloseClass", create, window.CloseClass);
        // All four panels start hidden, and Coils lists them as buy, skin, background, create.
        GameObject[] coils = { buy, skin, background, create };
        foreach (GameObject coil in coils) coil.SetActive(false);
        Set(window, "Coils", coils);
        Make("AnimationShop", window.gameObject);

        // Fills a field per class named <class>Skins, such as BardSkins, with three sprites each.
        // A class with no such field makes Set throw.
        foreach (string c in Classes)
            Set(window, c + "Skins", Enumerable.Range(0, 3).Select(i => Art(c + " skin " + i)).ToArray());
        // Fourteen background sprites, the same count as the customize window's background
        // buttons.
        Set(window, "BackgroundSprites", Enumerable.Range(0, 14).Select(i => Art("Background " + i)).ToArray());
        return window;
    }

    private HFWindow BuildHFWindow()
    {
        var window = Window<HFWindow>(Canvas);
        // Needs the templates already on the canvas, which BuildScene puts there first.
        Templates templates = Canvas.GetComponent<Templates>();
        // Monsters come first, then bosses, one row each. The lists grow in step, so the same
        // index names the same creature in all five arrays set below.
        string[] names = templates.monsterTemplate.Concat(templates.bossTemplate).Select(a => a.name).ToArray();
        var scores = new List<Text>();
        var progresses = new List<Slider>();
        var sprites = new List<Image>();
        foreach (string name in names)
        {
            GameObject row = Make(name, window.gameObject);
            sprites.Add(MakeImage(name + " sprite", row));
            scores.Add(MakeText(name + " slain", row));
            progresses.Add(Make(name + " bar", row).AddComponent<Slider>());
        }
        Set(window, "Scores", scores.ToArray());
        Set(window, "Progresses", progresses.ToArray());
        Set(window, "Sprites", sprites.ToArray());
        Set(window, "NormalSpriteBank", names.Select(Art).ToArray());
        Set(window, "AchievedSpriteBank", names.Select(n => Art(n + " achieved")).ToArray());
        MakeButton("Back", window.gameObject, window.Back);
        return window;
    }

    private GameWindow BuildGameWindow()
    {
        var window = Window<GameWindow>(Canvas);
        Make("AnimTexts", window.gameObject);
        Make("AnimEffects", window.gameObject);
        return window;
    }

    private LevelWindow BuildLevelWindow()
    {
        var window = Window<LevelWindow>(Canvas);
        window.levelText = MakeText("Level", window.gameObject);
        window.hand = Make("Hand", window.gameObject, 0, -10);
        window.FirstHand = MakeImage("FirstHand", window.gameObject).gameObject;
        // Events are built in the order Inn, Boss, Battle, Mystery. Each is a button whose
        // listener is its own EventButton, and each is passed through Scene.MakeAsset.
        Set(window, "_eventsPrefab", new[] { "Inn", "Boss", "Battle", "Mystery" }.Select(name =>
        {
            GameObject prefab = Make(name);
            prefab.AddComponent<Image>().sprite = Art(name);
            Button button = prefab.AddComponent<Button>();
            button.onClick.AddListener(prefab.AddComponent<EventButton>().OnEventClicked);
            return Scene.MakeAsset(prefab);
        }).ToArray());
        MakeButton("Launch", window.gameObject, window.Launch);
        return window;
    }

    private MapWindow BuildMapWindow()
    {
        var window = Window<MapWindow>(Canvas);
        window.NextEvent = Make("NextEvent", window.gameObject);
        MakeImage("Rope", window.NextEvent);
        window.PreviousEvent = Make("PreviousEvent", window.gameObject);
        MakeImage("Rope", window.PreviousEvent);
        // NextImage is added after Rope, so each event object holds Rope first and the image
        // second.
        window.NextImage = MakeImage("NextImage", window.NextEvent);
        window.PreviousImage = MakeImage("PreviousImage", window.PreviousEvent);
        window.RopeSprite = Art("Rope");
        window.DefaultEvent = Art("DefaultEvent");
        window.Hand = Make("Hand", window.gameObject);
        return window;
    }

    private BattleWindow BuildBattleWindow()
    {
        var window = Window<BattleWindow>(Canvas);
        window.actionsGroup = Make("Actions", window.gameObject);
        // Three action buttons sit left to right at x -80, 0 and 80. Being made in order, their
        // sibling indexes are 0, 1 and 2.
        for (int i = 0; i < 3; i++)
        {
            GameObject go = Make("Action_" + i, window.actionsGroup, -80 + 80 * i, -20);
            go.AddComponent<Image>().sprite = Art("Action");
            go.AddComponent<Button>().onClick.AddListener(go.AddComponent<ActionButton>().OnActionClicked);
        }
        window.BackgroundPlace = MakeImage("BackgroundPlace", window.gameObject);
        window.Backgrounds = Enumerable.Range(0, 3).Select(i => Art("Battleground " + i)).ToArray();
        Make("Monsters", window.gameObject, 0, 30);
        window.monsterShader = new Material("Dissolve");
        // Monster is not parented to the window. Scene.MakeAsset takes it with its children Image,
        // HP (a slider holding Background), HPText, Attacked, DoT and HoT.
        GameObject monster = Make("Monster");
        MakeImage("Image", monster);
        GameObject hp = Make("HP", monster);
        hp.AddComponent<Slider>();
        MakeImage("Background", hp);
        MakeText("HPText", monster);
        MakeImage("Attacked", monster);
        MakeImage("DoT", monster);
        MakeImage("HoT", monster);
        window.monsterPrefab = Scene.MakeAsset(monster);
        return window;
    }

    private InnWindow BuildInnWindow()
    {
        var window = Window<InnWindow>(Canvas);
        window.INNCoil = Make("INNCoil", window.gameObject);
        MakeButton("Straw", window.INNCoil, window.Bed0);
        MakeButton("Wooden", window.INNCoil, window.Bed1);
        MakeButton("Royal", window.INNCoil, window.Bed2);
        return window;
    }

    private StatsWindow BuildStatsWindow()
    {
        var window = Window<StatsWindow>(Canvas);
        // Three cards sit at x -80, 0 and 80, 55 below the center. Unlike buttons from MakeButton,
        // each card's own Image has no sprite.
        window.Cards = Enumerable.Range(0, 3).Select(i =>
        {
            GameObject card = Make("Card_" + i, window.gameObject, -80 + 80 * i, -55);
            card.AddComponent<Image>();
            card.AddComponent<Button>().onClick.AddListener(card.AddComponent<Card>().OnClickedCard);
            MakeImage("Image", card);
            foreach (string text in new[] { "Card Level", "Card Attack", "Card HP", "Card Title", "Card Description" }) MakeText(text, card);
            Make("Health Bar", card).AddComponent<Slider>();
            MakeImage("DoT", card);
            MakeImage("HoT", card);
            return card.transform;
        }).ToArray();
        GameObject coil = Make("Coil", window.gameObject);
        // The coil's image starts disabled, so Describe lists nothing for the coil itself.
        coil.AddComponent<Image>().enabled = false;
        coil.AddComponent<Coil>();
        return window;
    }

    private MessageWindow BuildMessageWindow()
    {
        var window = Window<MessageWindow>(Canvas);
        MakeText("Text", window.gameObject);
        return window;
    }

    private GameOverWindow BuildGameOverWindow()
    {
        var window = Window<GameOverWindow>(Canvas);
        // Each text goes into the window field of the same name.
        foreach (string text in new[] { "lastRunTitle", "lastRunScore", "bestRunTitle", "bestRunScore", "currentGolds" })
            Set(window, text, MakeText(text, window.gameObject));
        Set(window, "buttons", new[] { MakeButton("Next", window.gameObject, window.OnNext), MakeButton("Retry", window.gameObject, window.OnRetry) });
        GameObject ad = Make("Ad", window.gameObject);
        ad.AddComponent<Image>().sprite = Art("Ad");
        ad.AddComponent<Button>().onClick.AddListener(ad.AddComponent<Advert>().ShowAd);
        // The ad object also carries AdvertAvaible with AdsButton set.
        ad.AddComponent<AdvertAvaible>().AdsButton = true;
        return window;
    }

    private T BuildMystery<T>() where T : GenericWindow, new()
    {
        var window = Window<T>(Canvas);
        GameObject chest = Make("Chest", window.gameObject);
        chest.AddComponent<Image>().material = new Material("Mystery");
        Set(window, "MysteryCoil", chest);
        // Binds the window's ActionMade method by name for both the treasure and the trap window.
        // T must have a parameterless instance ActionMade, or CreateDelegate throws
        // ArgumentException.
        UnityAction action = (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), window, "ActionMade");
        chest.AddComponent<Button>().onClick.AddListener(action);
        return window;
    }

    private CustomizeWindow BuildCustomizeWindow()
    {
        var window = Window<CustomizeWindow>(Canvas);
        GameObject classes = Make("Classes", window.gameObject);
        // Each class button calls the window method "On<class>Clicked", with Barbarian bound to
        // OnBabarianClicked as written. A missing method makes CreateDelegate throw.
        foreach (string c in Classes)
            MakeButton(c, classes, (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), window, "On" + (c == "Barbarian" ? "Babarian" : c) + "Clicked"));
        GameObject skins = Make("Skins", window.gameObject);
        // The three skin buttons share one handler, as do the fourteen background buttons below.
        Set(window, "Skins", Enumerable.Range(0, 3).Select(i => MakeButton("Skin " + i, skins, window.OnSkinClicked)).ToArray());
        GameObject backgrounds = Make("Backgrounds", window.gameObject);
        Set(window, "Backgrounds", Enumerable.Range(0, 14).Select(i => MakeButton("Background " + i, backgrounds, window.OnBackgroundClicked)).ToArray());
        Set(window, "CardName", MakeText("CardName", window.gameObject));
        Set(window, "CardSkin", MakeImage("CardSkin", window.gameObject));
        Set(window, "CardDescription", MakeText("CardDescription", window.gameObject));
        Set(window, "CardBackground", MakeImage("CardBackground", window.gameObject));
        Set(window, "CardLevel", MakeText("CardLevel", window.gameObject));
        MakeButton("Back", window.gameObject, window.Back);
        return window;
    }

    private KeyboardWindow BuildKeyboardWindow()
    {
        var window = Window<KeyboardWindow>(Canvas);
        window.inputField = MakeText("Input", window.gameObject);
        GameObject keys = Make("Keys", window.gameObject);
        for (char c = 'A'; c <= 'Z'; c++)
        {
            // letter is declared inside the loop so each lambda keeps its own copy. Capturing c
            // instead would make every button send the value c holds after the loop ends.
            string letter = c.ToString();
            MakeButton(letter, keys, () => window.OnKeyPress(letter));
        }
        MakeButton("Delete", keys, window.OnDelete);
        MakeButton("Accept", keys, window.OnAccept);
        MakeButton("Cancel", keys, window.OnCancel);
        // Accepting and cancelling both lead back to the start window.
        window.nextWindow = Windows.StartWindow;
        window.previousWindow = Windows.StartWindow;
        return window;
    }

    private void BuildOptions(BattleWindow battle)
    {
        // The options panel sits at (111, 80), and its buttons stack downward at y -15, -25, -45
        // and -65.
        GameObject options = Make("Options", Canvas, 111, 80);
        IGButtons panel = options.AddComponent<IGButtons>();
        MakeButton("OpenClose", options, panel.OnDeployClicked, 0, -15);
        Button speed = MakeButton("SpeedButton", options, null, 0, -25);
        // This sprite, like the mute sprite below, only loads because RegisterResources ran before
        // BuildOptions.
        speed.GetComponent<Image>().sprite = Resources.Load<Sprite>("Artwork/OptionsButtons/Button_Play02");
        speed.onClick.AddListener(speed.gameObject.AddComponent<Speed>().OnSpeedClicked);
        Button mute = MakeButton("MuteButton", options, null, 0, -45);
        mute.GetComponent<Image>().sprite = Resources.Load<Sprite>("Artwork/OptionsButtons/Button_SoundOn");
        mute.onClick.AddListener(mute.gameObject.AddComponent<Mute>().OnMuteClicked);
        // The surrender panel holds the Yes and No buttons and is hidden once they are added.
        GameObject coil = Make("SurrenderCoil", options);
        Button surrender = MakeButton("Surrender", options, null, 0, -65);
        Surrender surrenderScript = surrender.gameObject.AddComponent<Surrender>();
        surrenderScript.BattleWindow = battle.gameObject;
        surrenderScript.SurrenderCoil = coil;
        surrender.onClick.AddListener(surrenderScript.OpenCoil);
        MakeButton("Yes", coil, surrenderScript.OnSurrenderClicked);
        MakeButton("No", coil, surrenderScript.CloseCoil);
        coil.SetActive(false);

        Button repeat = MakeButton("Repeat", Canvas, null, -150, 20);
        repeat.gameObject.AddComponent<Repeat>().BattleWindow = battle.gameObject;

        // Golds and TutorialGold sit at the same spot, each with a child named GoldText;
        // "Golds[0]" or "TutorialGold[0]" tells them apart for Find.
        GameObject golds = Make("Golds", Canvas, 0, 80);
        golds.AddComponent<Golds>().goldText = MakeText("GoldText", golds);
        GameObject tutorialGold = Make("TutorialGold", Canvas, 0, 80);
        tutorialGold.AddComponent<TutorialText>().goldText = MakeText("GoldText", tutorialGold);
    }

    private void BuildTutorial()
    {
        GameObject tutorial = Make("Tutorial", Canvas);
        TutorialManager manager = tutorial.AddComponent<TutorialManager>();
        // The listener needs the manager, so the button is made without one and the listener is
        // added next.
        manager.NextButton = MakeButton("NextButton", tutorial, null);
        manager.NextButton.onClick.AddListener(manager.OnNextTutorial);
        manager.Finger = MakeImage("Finger", tutorial).gameObject;
        // The tutorial panel is placed 200 units up.
        manager.TutorialGameObject = Make("TutorialPanel", tutorial, 0, 200);
        manager.TutorialText = MakeText("TutorialText", manager.TutorialGameObject);
        // The only image here made with a material; it starts hidden.
        manager.CardTutorialCoil = MakeImage("CardTutorialCoil", tutorial, true).gameObject;
        manager.CardTutorialCoil.SetActive(false);
        // Makes a parent with count inactive children named from Phase 0 upward, so
        // Phases("MysteryTutorial", 1) gives only Phase 0.
        GameObject Phases(string name, int count)
        {
            GameObject t = Make(name, tutorial);
            for (int i = 0; i < count; i++) Make("Phase " + i, t).SetActive(false);
            return t;
        }
        manager.CardTutorial = Phases("CardTutorial", 3);
        manager.LevelTutorial = Phases("LevelTutorial", 4);
        manager.BattleTutorial = Phases("BattleTutorial", 3);
        manager.InnTutorial = Phases("InnTutorial", 3);
        manager.MysteryTutorial = Phases("MysteryTutorial", 1);
        manager.OptionsTutorial = Phases("OptionsTutorial", 3);
        manager.BestiaryTutorial = Phases("BestiaryTutorial", 2);
        manager.CustomizeTutorial = Phases("CustomizeTutorial", 4);
    }
}
