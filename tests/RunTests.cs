/*
 * Drives whole game scenes as a player would. Every test starts from Run.Tutorial, then clicks
 * named UI objects and moves time on with Wait, Step or Run.Until. It then checks both the scene
 * objects and the static Data. Data, the tutorial flags and Play.Messages are static, so tests
 * overwrite the Data values they depend on once their scene is up, and the inn test starts a new
 * scene for each bed. Tests that check saving pass a folder from Play.NewSaveFolder so the save
 * file can be found there afterwards.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A run through the game as a user plays it: tutorial, hand, map, battles, inn, mystery, game
/// over, save and continue.
/// </summary>
public class RunTests
{
    /// <summary>
    /// Walks the battle tutorial. Three NextButton clicks reveal its first three child phases in
    /// turn, and a fourth click closes it: flag 3 is cleared and BattleTutorial is marked passed in
    /// Data.TutorialPassed.
    /// </summary>
    [Fact]
    public void TutorialsWalkTheirPhasesAndTheBattleTutorialIsMarkedPassed()
    {
        GameScene game = Run.Tutorial();
        // On a fresh scene, tutorial flags 1 and 2 are off and neither the tutorial button nor the
        // finger pointer exists, so the later checks start from a known state.
        Assert.False(Data.TutorialIndex[1] || Data.TutorialIndex[2]);
        Assert.Null(GameScene.Find("NextButton"));
        Assert.Null(GameScene.Find("Finger"));
        game.Click("Launch");
        Assert.True(Run.Until(game, () => Data.TutorialIndex[3]));
        GameObject phases = GameScene.Find("BattleTutorial");
        // After click i, child i of BattleTutorial must be active, so children 0, 1 and 2 are
        // checked after the first, second and third clicks.
        for (int i = 0; i < 3; i++)
        {
            game.Click("NextButton");
            Assert.True(phases.transform.GetChild(i).gameObject.activeSelf);
        }
        game.Click("NextButton");
        Assert.False(Data.TutorialIndex[3]);
        Assert.True(Data.TutorialPassed[(int)Tutorial.BattleTutorial]);
        // The finger must be gone one Step after the tutorial closes.
        game.Step();
        Assert.Null(GameScene.Find("Finger"));
    }

    /// <summary>
    /// A hand card toggles. The first click marks it clicked, raises it above y 50 and turns the
    /// skills coil image on. The second click lowers it below y -50 and turns the coil off. Each
    /// Wait(1) gives the move time to finish before its position is read.
    /// </summary>
    [Fact]
    public void AHeroCardRisesWithItsSkillsOverlayAndLowersOnTheSecondClick()
    {
        GameScene game = Run.Tutorial();
        GameObject card = GameScene.Find("Card_1");
        game.Click("Card_1");
        game.Wait(1);
        Assert.True(card.GetComponent<Card>().cardClicked);
        Assert.True(((RectTransform)card.transform).anchoredPosition.y > 50);
        Assert.True(GameScene.Find("StatsWindow/Coil").GetComponent<Image>().enabled);
        game.Click("Card_1");
        game.Wait(1);
        Assert.True(((RectTransform)card.transform).anchoredPosition.y < -50);
        Assert.False(GameScene.Find("StatsWindow/Coil").GetComponent<Image>().enabled);
    }

    /// <summary>
    /// Clicking two event cards swaps them. From Battle, Boss, Inn, Mystery, picking slots 1 and 3
    /// gives Battle, Mystery, Inn, Boss, with slots 0 and 2 unchanged. Launch then has the map open
    /// after 1.5 seconds.
    /// </summary>
    [Fact]
    public void TwoClickedEventCardsSwapAndLaunchStartsTheMap()
    {
        GameScene game = Run.Tutorial();
        Assert.Equal(new[] { "Battle", "Boss", "Inn", "Mystery" }, Enumerable.Range(0, 4).Select(i => GameScene.Find("Hand[" + i + "]").name));
        game.Click("Hand[1]");
        game.Click("Hand[3]");
        Assert.Equal(new[] { "Battle", "Mystery", "Inn", "Boss" }, Enumerable.Range(0, 4).Select(i => GameScene.Find("Hand[" + i + "]").name));
        game.Click("Launch");
        game.Wait(1.5f);
        Assert.True(Run.Open(game, Windows.MapWindow));
    }

    /// <summary>
    /// Follows the map through the tutorial hand in order: an ordinary battle, the boss battle, the
    /// inn and the treasure. It must end at level 2 with tutorial flag 0 set, a new hand of two to
    /// five events, and savedGames.gd written into this test's save folder.
    /// </summary>
    [Fact]
    public void TheMapRunsTheEventsInHandOrderThenStartsTheNextLevelAndSaves()
    {
        string save = Play.NewSaveFolder();
        GameScene game = Run.Tutorial(save);
        game.Click("Launch");
        // The two waits are told apart by Data.OnBoss, so the boss fight must come after the
        // ordinary one. While the boss fight is open, the first map card's image must be black.
        Assert.True(Run.Until(game, () => Run.Open(game, Windows.BattleWindow) && !Data.OnBoss));
        Assert.True(Run.Until(game, () => Run.Open(game, Windows.BattleWindow) && Data.OnBoss));
        Assert.Equal(Color.black, GameScene.Find("MapWindow/Hand").transform.GetChild(0).GetComponent<Image>().color);
        Assert.True(Run.Until(game, () => Run.Open(game, Windows.InnWindow)));
        Assert.True(Run.Until(game, () => Run.Open(game, Windows.TreasureWindow)));
        Assert.True(Run.Until(game, () => Data.Level == 2));
        Assert.True(Data.TutorialIndex[0]);
        Assert.InRange(GameScene.Find("LevelWindow/Hand").transform.childCount, 2, 5);
        Assert.True(File.Exists(Path.Combine(save, "savedGames.gd")));
    }

    /// <summary>
    /// Sets up a turn the bat cannot end, with 10000 health, and a dead third hero. Choosing
    /// Action_1 must record attack index 1, grey that button and lock Action_0 until the round is
    /// over.
    /// </summary>
    [Fact]
    public void ABattleTurnPlaysTheChosenHeroAndAWinLevelsAHeroAndCountsTheSlain()
    {
        GameScene game = Run.Tutorial();
        game.Click("Launch");
        Assert.True(Run.Until(game, () => Data.TutorialIndex[3]));
        Run.Next(game);
        Actor bat = Data.Monsters[0];
        bat.health = bat.maxHealth = 10000;
        int levels = Data.Team.Sum(h => h.level);
        Data.Team[2].health = 0;
        // One Step after the third hero's health reaches 0, its YOU_DIED image must be black. That
        // object is clicked later so the round can go on.
        game.Step();
        Assert.Equal(Color.black, Play.Find<Image>("YOU_DIED").color);
        // The log is cleared so the message checks below see only this round.
        Play.Messages.Clear();
        Assert.True(game.Click("Action_1"));
        Assert.Equal(1, Data.INDEXATTACK);
        Assert.Equal(Color.gray, Play.Find<Image>("Action_1").color);
        Assert.False(Play.Find<Button>("Action_0").interactable);
        game.Wait(7);
        Assert.Contains(Play.Messages, m => m.StartsWith("Mage used"));
        Assert.True(game.Click("YOU_DIED"));
        game.Wait(10);
        // With the third hero dead, no "Priest used" line may appear before the bat acts, and both
        // action buttons must be back to white and interactable.
        Assert.DoesNotContain(Play.Messages, m => m.StartsWith("Priest used"));
        Assert.Contains(Play.Messages, m => m.StartsWith("Vampire Bat used"));
        Assert.Equal(Color.white, Play.Find<Image>("Action_1").color);
        Assert.True(Play.Find<Button>("Action_0").interactable);
        // At 1 health the bat falls to the next hit. The win must add one to MonstersSlained[1],
        // one level across the team and the victory line to the log.
        bat.health = 1;
        Assert.True(Run.Until(game, () => !Run.Open(game, Windows.BattleWindow)));
        Assert.Equal(1, Data.MonstersSlained[1]);
        Assert.Equal(levels + 1, Data.Team.Sum(h => h.level));
        Assert.Contains("Your team has won the battle !", Play.Messages);
    }

    /// <summary>
    /// A level-4 run is lost to a monster with 500 attack and 10000 health, and Game Over opens.
    /// Six seconds later the score line must list the level and the three classes, and 20 gold must
    /// be both shown and held in Data.Golds. Retry must go back to the level window at level 1.
    /// </summary>
    [Fact]
    public void ALostBattleGoesToGameOverWithTheRunsAndGoldThenNextAndRetry()
    {
        GameScene game = Run.Tutorial();
        Data.Level = 4;
        game.Click("Launch");
        Assert.True(Run.Until(game, () => Data.TutorialIndex[3]));
        Run.Next(game);
        foreach (Actor hero in Data.Team) hero.health = 1;
        Data.Monsters[0].attack = 500;
        Data.Monsters[0].health = Data.Monsters[0].maxHealth = 10000;
        Assert.True(Run.Until(game, () => Run.Open(game, Windows.GameOverWindow)));
        game.Wait(6);
        // The score text is compared after GameScene.Plain, while the gold text is compared as it
        // stands, newline included.
        Assert.Equal("LVL 4 : Warrior / Mage / Priest", GameScene.Plain(Play.Text("lastRunScore")));
        Assert.Equal("You won\n20 G !", Play.Text("currentGolds"));
        Assert.Equal(20, Data.Golds);
        Assert.True(game.Click("Retry"));
        game.Wait(2);
        Assert.True(Run.Open(game, Windows.LevelWindow));
        Assert.Equal(1, Data.Level);
    }

    /// <summary>
    /// Runs each bed in a fresh scene. Straw costs 0 and replaces three heroes, Wooden costs 1 and
    /// replaces two, Royal costs 2 and replaces one. For a paid bed, a click with one gold too few
    /// must leave the inn open and the gold untouched. With exactly the price, the click must spend
    /// the gold down to 0, keep the cards in place at 5.9 seconds, close the inn by 9.5 seconds and
    /// heal every hero to full.
    /// </summary>
    [Fact]
    public void InnBedsReplaceThreeTwoOrOneHeroesForTheirPriceAndHealTheTeam()
    {
        foreach (var (bed, price, replaced) in new[] { ("Straw", 0, 3), ("Wooden", 1, 2), ("Royal", 2, 1) })
        {
            GameScene game = Run.Tutorial();
            game.Click("Launch");
            Assert.True(Run.Until(game, () => Run.Open(game, Windows.InnWindow)));
            Run.Next(game);
            Assert.Null(GameScene.Find("Finger"));
            // Gold is set one below the price, so for Straw it is -1 and the short-of-money click
            // is skipped.
            Data.Golds = price - 1;
            if (price > 0)
            {
                Assert.True(game.Click(bed));
                game.Wait(5);
                Assert.True(Run.Open(game, Windows.InnWindow) && Data.Golds == price - 1);
            }
            Data.Golds = price;
            Actor[] before = Data.Team.ToArray();
            // Card positions are recorded so each card must be back within 0.5 of its y when
            // checked.
            Vector2[] places = Enumerable.Range(0, 3).Select(i => ((RectTransform)GameScene.Find("Card_" + i).transform).anchoredPosition).ToArray();
            foreach (Actor hero in Data.Team) hero.health = 1;
            game.Click(bed);
            game.Wait(5.9f);
            Assert.All(Enumerable.Range(0, 3), i => Assert.InRange(((RectTransform)GameScene.Find("Card_" + i).transform).anchoredPosition.y, places[i].y - 0.5f, places[i].y + 0.5f));
            game.Wait(3.6f);
            Assert.False(Run.Open(game, Windows.InnWindow));
            Assert.Equal(0, Data.Golds);
            // Replacement is counted by reference: a hero kept in its slot is the same Actor
            // object, while a new one is a different object whatever its name.
            Assert.Equal(replaced, Enumerable.Range(0, 3).Count(i => !ReferenceEquals(before[i], Data.Team[i])));
            Assert.All(Data.Team, h => Assert.Equal(h.maxHealth, h.health));
        }
    }

    /// <summary>
    /// With every player template set to level 4, the inn is left to close on its own without a bed
    /// click, and all three heroes must then be at level 4.
    /// </summary>
    [Fact]
    public void ANewInnHeroComesAtItsClassBestLevel()
    {
        GameScene game = Run.Tutorial();
        foreach (SerializableActor template in Data.SerializablePlayerTemplate) template.level = 4;
        game.Click("Launch");
        Assert.True(Run.Until(game, () => Run.Open(game, Windows.InnWindow)));
        Assert.True(Run.Until(game, () => !Run.Open(game, Windows.InnWindow)));
        Assert.All(Data.Team, h => Assert.Equal(4, h.level));
    }

    /// <summary>
    /// The tutorial chest must add 2 attack and 2 max health to every hero and 2 gold. It must also
    /// log a line that names one of Data.Weapons. Its message is up at 1 second and gone by 6.5.
    /// </summary>
    [Fact]
    public void TheTutorialChestIsATreasureOfAttackMaxHealthAndGold()
    {
        GameScene game = Run.Tutorial();
        game.Click("Launch");
        Assert.True(Run.Until(game, () => Run.Open(game, Windows.TreasureWindow)));
        Run.Next(game);
        Assert.Null(GameScene.Find("Finger"));
        int[] attack = Data.Team.Select(h => h.attack).ToArray();
        int[] maxHealth = Data.Team.Select(h => h.maxHealth).ToArray();
        int golds = Data.Golds;
        game.Click("Chest");
        game.Wait(1);
        Assert.True(Data.MessageDisplayed);
        game.Wait(5.5f);
        Assert.False(Data.MessageDisplayed);
        Assert.Equal(attack.Select(a => a + 2), Data.Team.Select(h => h.attack));
        Assert.Equal(maxHealth.Select(a => a + 2), Data.Team.Select(h => h.maxHealth));
        Assert.Equal(golds + 2, Data.Golds);
        Assert.Contains(Play.Messages, m => m.StartsWith("Each companion found : ") && Data.Weapons.Any(m.Contains));
    }

    [Fact]
    public void ATrapThatKillsTheTeamGoesToGameOver()
    {
        GameScene game = Run.Tutorial();
        game.Click("Launch");
        Assert.True(Run.Until(game, () => Data.Level == 2));
        // The windows list is offset by one from the Windows enum, hence the index
        // Windows.GameWindow - 1.
        var window = (GameWindow)game.Manager.windows[(int)Windows.GameWindow - 1];
        // With every hero at 1 health, a trap opened with the Chest click must kill the whole team
        // within 7 seconds and open Game Over with a loss message. Six seconds later the score
        // must read LVL 2 and Retry must be clickable.
        foreach (Actor hero in Data.Team) hero.health = 1;
        window.StartTrap();
        game.Step();
        Assert.True(game.Click("Chest"));
        game.Wait(7);
        Assert.All(Data.Team, h => Assert.False(h.alive));
        Assert.True(Run.Open(game, Windows.GameOverWindow));
        Assert.Contains(Play.Messages, m => m.StartsWith("Your companions have lost "));
        game.Wait(6);
        Assert.StartsWith("LVL 2 : ", GameScene.Plain(Play.Text("lastRunScore")));
        Assert.True(GameScene.Find("Retry").GetComponent<Button>().interactable);
    }

    /// <summary>
    /// Records the level, team names, hand and gold at the start of level 2, then starts a new
    /// scene on the same folder. The start button must read Continue, and 3 seconds after pressing
    /// it all four must match.
    /// </summary>
    [Fact]
    public void TheSaveWrittenAtALevelStartIsContinuedAfterARestart()
    {
        string save = Play.NewSaveFolder();
        GameScene game = Run.Tutorial(save);
        game.Click("Launch");
        Assert.True(Run.Until(game, () => Data.Level == 2));
        string[] team = Data.Team.Select(h => h.name).ToArray();
        string[] hand = Enumerable.Range(0, GameScene.Find("LevelWindow/Hand").transform.childCount).Select(i => GameScene.Find("Hand[" + i + "]").name).ToArray();
        int golds = Data.Golds;

        game = Play.Start(save);
        Assert.Equal("Continue", Play.Text("New Game/Text"));
        game.Click("New Game");
        game.Wait(3);
        Assert.Equal(2, Data.Level);
        Assert.Equal(team, Data.Team.Select(h => h.name));
        Assert.Equal(hand, Enumerable.Range(0, hand.Length).Select(i => GameScene.Find("Hand[" + i + "]").name));
        Assert.Equal(golds, Data.Golds);
    }

    /// <summary>
    /// Each health or attack call adds one floating text under AnimTexts, in call order. A loss of
    /// 3 shows "3", a gain of 1 shows "1", and the attack changes show "+ 1 ATK" and "- 1 ATK". The
    /// hit taken while evasion is on shows "Evade" instead. The sequence check allows exactly five
    /// texts, so neither the effect call nor UseSpell may add one.
    /// </summary>
    [Fact]
    public void CombatTextsAndEffectsAppearAtTheTargetAndGoAfterTheirTime()
    {
        GameScene game = Run.Tutorial();
        Actor hero = Data.Team[1];
        hero.DecreaseHealth(3);
        hero.IncreaseHealth(1);
        hero.IncreaseAttack(1);
        hero.DecreaseAttack(1);
        hero.evasion = true;
        hero.DecreaseHealth(3);
        AnimatedEffectController.CallAnimEffect("Fireball", hero.g0.transform);
        hero.UseSpell();
        Transform texts = GameScene.Find("Canvas/GameWindow/AnimTexts").transform;
        Assert.Equal(new[] { "3", "1", "+ 1 ATK", "- 1 ATK", "Evade" }, texts.Cast<Transform>().Select(t => t.GetComponentInChildren<Text>().text));
        Assert.Equal(hero.g0.transform.position, texts.GetChild(0).position);
        Transform effects = GameScene.Find("Canvas/GameWindow/AnimEffects").transform;
        Assert.Equal("FireballEffect(Clone)", effects.GetChild(0).name);
        // The hero card's parent must be moved off its rest position at 0.3 seconds and be back by
        // 1.8 seconds, when every text and effect must also be gone.
        Vector2 rest = ((RectTransform)hero.g0.transform.parent).anchoredPosition;
        game.Wait(0.3f);
        Assert.NotEqual(rest, ((RectTransform)hero.g0.transform.parent).anchoredPosition);
        game.Wait(1.5f);
        Assert.Equal(0, texts.childCount);
        Assert.Equal(0, effects.childCount);
        Assert.Equal(rest, ((RectTransform)hero.g0.transform.parent).anchoredPosition);

        // A jump that starts while another element shakes leaves the shaken one where it stood.
        ShakeManager shakes = new GameObject("Shakes").AddComponent<ShakeManager>();
        var shaken = (RectTransform)new GameObject("Shaken").transform;
        var jumper = (RectTransform)new GameObject("Jumper").transform;
        jumper.anchoredPosition = new Vector2(0, 40);
        // The shake starts one Step before the jump. After 1.5 seconds the shaken object must be
        // at (0, 0) and the jumper back at its starting (0, 40).
        shakes.Shake(shaken);
        game.Step();
        shakes.Jump(jumper);
        game.Wait(1.5f);
        Assert.Equal(new Vector2(0, 0), shaken.anchoredPosition);
        Assert.Equal(new Vector2(0, 40), jumper.anchoredPosition);
    }
}
