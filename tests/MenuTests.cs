/*
 * Drives the menu and the options through Play and Run: it clicks named objects in the built
 * scene, then checks the static Data fields, on-screen texts, sprite names and colors, and what
 * SaveLoad reads back from the save file. Most tests start from Run.Menu, which restores a save
 * whose tutorial level is already finished, so the menu shows all its buttons. The options test
 * starts from Run.Tutorial instead. Windows are looked up by their enum value minus one in the
 * manager's array. Time passes only through Step and Wait, so each check sees a known number of
 * frames.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The menu's and the options' jobs: bestiary, customize, shop, class creation, rewarded ad,
/// options, key A and the on-screen keyboard.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// True only when the object exists, has a Button, and that button is both enabled and
    /// interactable. A missing object gives false instead of throwing, so a test can assert that a
    /// button is gone or locked.
    /// </summary>
    private static bool Clickable(string name)
    {
        Button button = GameScene.Find(name)?.GetComponent<Button>();
        return button != null && button.enabled && button.interactable;
    }

    private static void Reload()
    {
        // Golds is set to -1 first, so a matching value after Load proves it came from the file
        // and not from memory.
        Data.Golds = -1;
        SaveLoad.Load();
    }

    /// <summary>
    /// Play.Start uses a new, empty save folder, so without a save the menu offers only New Game.
    /// Run.Menu copies in a save from a finished tutorial, and then Bestiary, Customize and Shop
    /// appear.
    /// </summary>
    [Fact]
    public void TheMenuPlaysItsMusicAndShowsOnlyNewGameWithoutASaveAndEverythingWithOne()
    {
        GameScene game = Play.Start();
        Assert.True(game.Audio.sounds.Single(s => s.name == "MENU").source.isPlaying);
        Assert.True(Clickable("New Game"));
        Assert.Null(GameScene.Find("Bestiary"));
        Assert.Null(GameScene.Find("Shop"));
        Run.Menu(out _);
        Assert.True(Clickable("Bestiary") && Clickable("Customize") && Clickable("Shop"));
    }

    [Fact]
    public void KeyAGivesAThousandGoldAndSaves()
    {
        // The key must add 1000 once, save at once (Reload reads the file back), and not add again
        // on the next frame.
        GameScene game = Run.Menu(out _);
        int golds = Data.Golds;
        game.Key("A");
        Assert.Equal(golds + 1000, Data.Golds);
        Reload();
        Assert.Equal(golds + 1000, Data.Golds);
        game.Step();
        Assert.Equal(golds + 1000, Data.Golds);
    }

    /// <summary>
    /// Slain counts of 100, 37 and 0 cover the three states of a bestiary entry. At 100 the count
    /// shows alone and the sprite switches to its achieved version. At 37 it shows "37 / 100" with
    /// the bar at 37 / 100 = 0.37. At 0 the text is empty and the sprite is black. Opening the
    /// window sets TutorialIndex[7], and walking its tutorial sets TutorialPassed[2].
    /// </summary>
    [Fact]
    public void TheBestiaryShowsEachSlainCountBarAndSpriteAndBackSaves()
    {
        GameScene game = Run.Menu(out _);
        Data.MonstersSlained[0] = 100;
        Data.MonstersSlained[1] = 37;
        Data.MonstersSlained[2] = 0;
        game.Click("Bestiary");
        game.Wait(2);
        Assert.True(Run.Open(game, Windows.HFWindow));
        Assert.True(Data.TutorialIndex[7]);
        Assert.Equal("100", Play.Text("Skeleton Archer slain"));
        Assert.Equal("37 / 100", Play.Text("Vampire Bat slain"));
        Assert.Equal(0.37f, GameScene.Find("Vampire Bat bar").GetComponent<Slider>().value, 3);
        Assert.Equal("Skeleton Archer achieved", GameScene.Find("Skeleton Archer sprite").GetComponent<Image>().sprite.name);
        Assert.Equal("", Play.Text("Wolf slain"));
        Assert.Equal(Color.black, GameScene.Find("Wolf sprite").GetComponent<Image>().color);
        Run.Next(game);
        Assert.True(Data.TutorialPassed[2]);
        game.Click("Back");
        game.Wait(1.5f);
        Assert.True(Run.Open(game, Windows.StartWindow));
        // Zeroing the count and loading again checks that leaving the bestiary through Back saved
        // the counts.
        Data.MonstersSlained[0] = 0;
        SaveLoad.Load();
        Assert.Equal(100, Data.MonstersSlained[0]);

        game.Click("New Game");
        game.Wait(3);
        var window = (GameWindow)game.Manager.windows[(int)Windows.GameWindow - 1];
        // With every count at 100, the first monster of a new battle is expected to use a sprite
        // whose name ends in " enhanced".
        for (int i = 0; i < Data.MonstersSlained.Length; i++) Data.MonstersSlained[i] = 100;
        window.StartBattle(false, true);
        game.Step();
        Assert.EndsWith(" enhanced", GameScene.Find("Monsters").transform.GetChild(0).Find("Image").GetComponent<Image>().sprite.name);
    }

    /// <summary>
    /// The class of the first saved hero is looked up by name in GameScene.Classes, and its skin 2
    /// and background 5 are unlocked and saved before the window opens. Locked picks (skin 1,
    /// background 4) make Click return false, and skin 1 is drawn black. The chosen skin and
    /// background are stored in SelectedSkin and SelectedBackground at the class index. The next
    /// New Game dresses the hero and its card with them.
    /// </summary>
    [Fact]
    public void CustomizeShowsAClassAndStoresUnlockedSkinsAndBackgroundsThatTheNextRunWears()
    {
        GameScene game = Run.Menu(out _);
        string hero = Data.SerializableTeam[0].name;
        int index = Array.IndexOf(GameScene.Classes, hero);
        Data.UnlockClass[index][2] = true;
        Data.UnlockBackgrounds[5] = true;
        SaveLoad.Save();
        game.Click("Customize");
        game.Wait(2);
        Run.Next(game);
        Assert.True(Data.TutorialPassed[3]);
        game.Click(hero);
        Assert.Equal(hero, Play.Text("CardName"));
        Assert.Contains(game.Canvas.GetComponent<Templates>().playerTemplate[index].spells[1].description, Play.Text("CardDescription"));
        Assert.Equal(hero + " skin 0", GameScene.Find("CardSkin").GetComponent<Image>().sprite.name);
        Assert.False(game.Click("Skin 1"));
        Assert.Equal(Color.black, GameScene.Find("Skin 1").GetComponent<Image>().color);
        Assert.False(game.Click("Background 4"));
        Assert.True(game.Click("Skin 2"));
        Assert.True(game.Click("Background 5"));
        Assert.Equal(hero + " skin 2", GameScene.Find("CardSkin").GetComponent<Image>().sprite.name);
        Assert.Equal("Background 5", GameScene.Find("CardBackground").GetComponent<Image>().sprite.name);
        Assert.Equal(new[] { 2, 5 }, new[] { Data.SelectedSkin[index], Data.SelectedBackground[index] });
        game.Click("Back");
        game.Wait(1.5f);
        Assert.True(Run.Open(game, Windows.StartWindow));

        game.Click("New Game");
        game.Wait(3);
        Assert.Equal(hero, Data.Team[0].name);
        Assert.Equal(hero + " skin 2", Data.Team[0].sprite.name);
        Assert.Equal("Background 5", GameScene.Find("Card_0").GetComponent<Image>().sprite.name);
    }

    /// <summary>
    /// Prices are found at the edge: 249 buys no skin and 250 does, leaving 0. Likewise 999 buys no
    /// background and 1000 does. 9999 does not open class creation and 10000 does, but without
    /// spending anything yet.
    /// </summary>
    [Fact]
    public void TheShopSellsLockedSkinsAndBackgroundsAtTheirPriceAndLocksWhenAllIsUnlocked()
    {
        GameScene game = Run.Menu(out _);
        game.Click("Shop");
        int skins = Data.UnlockClass.Sum(c => c.Count(u => u));
        Data.Golds = 249;
        game.Click("VerticalLayout_Class");
        Assert.Equal(249, Data.Golds);
        Assert.Null(GameScene.Find("SkinCoil"));
        Data.Golds = 250;
        game.Click("VerticalLayout_Class");
        Assert.Equal(0, Data.Golds);
        Assert.Equal(skins + 1, Data.UnlockClass.Sum(c => c.Count(u => u)));
        // The unlocked sprite's name is split on spaces: word 0 is the class and word 2 is the
        // skin number, and that pair must now be unlocked.
        string sprite = Play.Find<Image>("SkinUnlocked").sprite.name;
        int cls = Array.IndexOf(GameScene.Classes, sprite.Split(' ')[0]);
        Assert.True(Data.UnlockClass[cls][int.Parse(sprite.Split(' ')[2])]);
        Assert.NotNull(GameScene.Find("AnimationShop").GetComponentInChildren<AnimatedEffect>());
        game.Click("CloseSkin");

        Data.Golds = 999;
        game.Click("VerticalLayout_Card");
        Assert.Null(GameScene.Find("BackgroundCoil"));
        Data.Golds = 1000;
        game.Click("VerticalLayout_Card");
        Assert.Equal(0, Data.Golds);
        // The count is 2 after one purchase, so one background was already unlocked in the
        // restored save.
        Assert.Equal(2, Data.UnlockBackgrounds.Count(u => u));
        int background = int.Parse(Play.Find<Image>("BackgroundUnlocked").sprite.name.Split(' ')[1]);
        Assert.True(Data.UnlockBackgrounds[background]);
        game.Click("CloseBg");
        Reload();
        Assert.Equal(skins + 1, Data.UnlockClass.Sum(c => c.Count(u => u)));
        Assert.True(Data.UnlockBackgrounds[background]);

        Data.Golds = 9999;
        game.Click("CreateClass");
        Assert.Null(GameScene.Find("CreateCoil"));
        Data.Golds = 10000;
        game.Click("CreateClass");
        Assert.NotNull(GameScene.Find("CreateCoil"));
        Assert.Equal(10000, Data.Golds);
        game.Click("CloseClass");

        // Once every skin and background is unlocked, one frame is enough for both shop buttons to
        // stop being clickable and for the card button to turn red.
        foreach (bool[] unlocks in Data.UnlockClass) Array.Fill(unlocks, true);
        Array.Fill(Data.UnlockBackgrounds, true);
        game.Step();
        Assert.False(Clickable("VerticalLayout_Class") || Clickable("VerticalLayout_Card"));
        Assert.Equal(Color.red, GameScene.Find("VerticalLayout_Card").GetComponent<Image>().color);
    }

    [Fact]
    public void ClassCreationMovesItsLayoutAndSendsTheSixFieldsForTenThousandGold()
    {
        // Binding to port 0 gets a free port from the system. The port is released at once so that
        // FormServer can listen on it, and the game is pointed there through the form address.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string responses = Path.Combine(Play.NewSaveFolder(), "responses.txt");
        using var server = new FormServer(port, responses);
        GameScene game = Run.Menu(out _, $"http://127.0.0.1:{port}/formResponse");
        Data.Golds = 10000;
        game.Click("Shop");
        game.Click("CreateClass");
        // Setting the slider to 0.5 is expected to move the layout to an anchored y of 20.
        game.Set("Slider", "0.5");
        Assert.Equal(20, ((RectTransform)GameScene.Find("LayoutToMove").transform).anchoredPosition.y, 3);
        string[] values = { "Ann", "Slime", "Goo", "Sticks", "Split", "Two of it" };
        string[] fields = { "Alias", "Name", "Spell_1", "Desc_1", "Spell_2", "Desc_2" };
        for (int i = 0; i < 6; i++) game.Set(fields[i], values[i]);
        // The 10000 gold is spent only on Send, not on opening the panel, and the spending is
        // saved, since Reload still reads 0.
        Assert.True(game.Click("Send"));
        game.Wait(0.5f);
        Assert.Equal(0, Data.Golds);
        Reload();
        Assert.Equal(0, Data.Golds);
        // The server writes its file on its own thread, so the test polls up to 50 times, 100 ms
        // apart (about 5 seconds), before reading it. The whole body is compared, so field order
        // and names must match exactly.
        for (int i = 0; i < 50 && !File.Exists(responses); i++) System.Threading.Thread.Sleep(100);
        Assert.Equal("entry.1683929472=Ann&entry.415176566=Slime&entry.1482922620=Goo&entry.1532445440=Sticks&entry.805546838=Split&entry.66208820=Two of it",
            File.ReadAllText(responses).Trim());
    }

    [Fact]
    public void TheAdGivesFiftyGoldOnceAndIsOffAfterASurrender()
    {
        GameScene game = Run.Menu(out _);
        game.Click("New Game");
        game.Wait(3);
        // All heroes at 1 health with a trap started, then the chest opened, are meant to lead the
        // run to the game-over window, and the wait lets that window finish showing.
        foreach (Actor hero in Data.Team) hero.health = 1;
        ((GameWindow)game.Manager.windows[(int)Windows.GameWindow - 1]).StartTrap();
        game.Step();
        game.Click("Chest");
        Assert.True(Run.Until(game, () => Run.Open(game, Windows.GameOverWindow)));
        game.Wait(6);
        int golds = Data.Golds, current = Data.CurrentGolds;
        // One ad adds 50 to both the total and the run's gold, then disables itself, turns red and
        // is saved. After a retry and a surrender, Data.Surrender is set and the ad stays off.
        Assert.True(game.Click("Ad"));
        Assert.Equal(new[] { golds + 50, current + 50 }, new[] { Data.Golds, Data.CurrentGolds });
        Assert.False(Clickable("Ad"));
        Assert.Equal(Color.red, GameScene.Find("Ad").GetComponent<Image>().color);
        Reload();
        Assert.Equal(golds + 50, Data.Golds);

        game.Click("Retry");
        game.Wait(3);
        ((GameWindow)game.Manager.windows[(int)Windows.GameWindow - 1]).StartBattle(false, true);
        game.Step();
        game.Click("Surrender");
        game.Click("Yes");
        Assert.True(Data.Surrender);
        Assert.True(Run.Until(game, () => Run.Open(game, Windows.GameOverWindow)));
        Assert.False(Clickable("Ad"));
    }

    [Fact]
    public void TheOptionsPanelSpeedMuteSurrenderRepeatAndGold()
    {
        // The panel is walked in this order: its tutorial (TutorialIndex[6] to TutorialPassed[1]),
        // open and close sprites, then inside a launched level the speed, mute and surrender
        // buttons.
        GameScene game = Run.Tutorial();
        game.Click("OpenClose");
        Assert.Equal("Button_Up", Play.Find<Image>("OpenClose").sprite.name);
        Assert.True(Data.TutorialIndex[6]);
        Run.Next(game);
        Assert.Null(GameScene.Find("Finger"));
        Assert.True(Data.TutorialPassed[1]);
        Assert.True(((RectTransform)GameScene.Find("Options").transform).anchoredPosition.y < 1);
        game.Click("OpenClose");
        Assert.Equal("Button_Down", Play.Find<Image>("OpenClose").sprite.name);
        Assert.Equal("0 G", Play.Text("Golds/GoldText"));

        game.Click("Launch");
        Assert.True(Run.Until(game, () => Data.TutorialIndex[3]));
        Run.Next(game);
        Assert.True(Clickable("Repeat"));

        // Starting from normal speed, each click steps the scale through 2, 0.75, 1 and back to 2,
        // each with its own icon. At scale 2, deltaTime is 2 × Scene.FrameTime.
        foreach (var (scale, icon) in new[] { (2f, "Button_Play03"), (0.75f, "Button_Play01"), (1f, "Button_Play02"), (2f, "Button_Play03") })
        {
            game.Click("SpeedButton");
            Assert.Equal(scale, Time.timeScale);
            Assert.Equal(icon, Play.Find<Image>("SpeedButton").sprite.name);
        }
        Assert.Equal(2 * Scene.FrameTime, Time.deltaTime, 4);

        game.Click("MuteButton");
        Assert.All(game.Audio.sounds, s => Assert.True(s.source.mute));
        Assert.Equal("Button_SoundOff", Play.Find<Image>("MuteButton").sprite.name);
        game.Click("MuteButton");
        Assert.All(game.Audio.sounds, s => Assert.False(s.source.mute));
        Assert.Equal("Button_SoundOn", Play.Find<Image>("MuteButton").sprite.name);

        // No leaves every hero alive, and Yes kills them all. The game-over screen then resets the
        // speed to 1, and Repeat is no longer clickable.
        game.Click("Surrender");
        game.Click("No");
        Assert.All(Data.Team, h => Assert.True(h.alive));
        game.Click("Surrender");
        game.Click("Yes");
        Assert.All(Data.Team, h => Assert.False(h.alive));
        Assert.True(Run.Until(game, () => Run.Open(game, Windows.GameOverWindow)));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("Button_Play02", Play.Find<Image>("SpeedButton").sprite.name);
        game.Step();
        Assert.False(Clickable("Repeat"));
    }

    [Fact]
    public void TheKeyboardTakesSevenLettersWithABlinkingCursorAndGoesToItsWindows()
    {
        GameScene game = Play.Start(firstWindow: "KeyboardWindow");
        // Eight letters are clicked but only seven are kept, so the final S is dropped. Delete
        // then removes the T.
        foreach (string key in new[] { "C", "A", "R", "D", "B", "A", "T", "S" }) game.Click(key);
        Assert.Equal("CARDBAT", Play.Text("Input"));
        game.Click("Delete");
        var seen = new System.Collections.Generic.HashSet<string>();
        // Forty frames are long enough to see the cursor both shown and hidden. The set of texts
        // seen must be exactly "CARDBA" and "CARDBA_", so nothing else may appear.
        for (int i = 0; i < 40; i++)
        {
            game.Step();
            seen.Add(Play.Text("Input"));
        }
        Assert.Equal(new[] { "CARDBA", "CARDBA_" }, seen.OrderBy(s => s));
        // Both Accept and Cancel lead to the start window. After Accept, the window at array index
        // 13 must be inactive.
        game.Click("Accept");
        Assert.True(Run.Open(game, Windows.StartWindow));
        Assert.False(game.Manager.windows[13].gameObject.activeSelf);

        game = Play.Start(firstWindow: "KeyboardWindow");
        game.Click("Cancel");
        Assert.True(Run.Open(game, Windows.StartWindow));
    }
}
