/*
 * Checks the rules underneath a run: an actor's health, attack and level arithmetic, what a boss
 * victory gives, which score is kept as best, and the save file round trip. Each test first plays
 * the tutorial through Run.Tutorial, so Data holds a real team, then it sets Data fields directly.
 * Battles are driven by Run.Until until a window opens or closes.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the run rests on: an actor's health and level, a battle's end and rewards, the best
/// score, and the save file.
/// </summary>
public class RuleTests
{
    [Fact]
    public void HealthIsClampedEvasionBlocksAndLevelsGrowOnTheRunningValue()
    {
        Run.Tutorial();
        Actor hero = Data.Team[0];
        // Healing 20 at full health stays at 100. Damage of 150 stops at 0 and kills the hero.
        // With evasion set, a 30-point hit leaves 50.
        hero.maxHealth = hero.health = 100;
        hero.attack = 10;
        hero.IncreaseHealth(20);
        Assert.Equal(100, hero.health);
        hero.DecreaseHealth(150);
        Assert.Equal(0, hero.health);
        Assert.False(hero.alive);
        hero.health = 50;
        hero.evasion = true;
        hero.DecreaseHealth(30);
        Assert.Equal(50, hero.health);
        hero.DecreaseAttack(10);
        Assert.Equal(10, hero.attack);
        hero.DecreaseLevel(1, 3f);
        Assert.Equal(1, hero.level);
        // Going from level 1 to 3 with the factor 3 adds 8 to both maximum and current health (100
        // to 108, 50 to 58), and adds 2 to attack (10 to 12).
        hero.IncreaseLevel(2, 3f, false);
        Assert.Equal(3, hero.level);
        Assert.Equal(108, hero.maxHealth);
        Assert.Equal(58, hero.health);
        Assert.Equal(12, hero.attack);
    }

    [Fact]
    public void ABossWinGivesTwoLevelsAndCountsTheBossAndTheMonstersScaleWithTheLevel()
    {
        GameScene game = Run.Tutorial();
        // At run level 5 the boss is level 6, and it starts at full health above its template's.
        Data.Level = 5;
        game.Click("Launch");
        Assert.True(Run.Until(game, () => Run.Open(game, Windows.BattleWindow) && Data.OnBoss));
        Actor boss = game.Canvas.GetComponent<Templates>().bossTemplate[0];
        Assert.Equal(5 + 1, Data.Boss[0].level);
        Assert.True(Data.Boss[0].maxHealth > boss.maxHealth + 4);
        Assert.Equal(Data.Boss[0].maxHealth, Data.Boss[0].health);
        int levels = Data.Team.Sum(h => h.level);
        int golds = Data.Golds;
        Data.Boss[0].health = 1;
        Assert.True(Run.Until(game, () => !Run.Open(game, Windows.BattleWindow)));
        Assert.Equal(levels + 2, Data.Team.Sum(h => h.level));
        // The boss is counted in the slot right after the last monster template.
        Assert.Equal(1, Data.MonstersSlained[game.Canvas.GetComponent<Templates>().monsterTemplate.Length]);
        Assert.InRange(Data.Golds - golds, 0, 1);
    }

    [Fact]
    public void TheBestRunKeepsTheHigherLevel()
    {
        // A best of level 9 beats this level-4 run and is kept. A best of level 2 is replaced by
        // the run's LastScore, and the text shown must match.
        foreach (var (best, kept) in new[] { ("LVL 9 : A / B / C", true), ("LVL 2 : A / B / C", false) })
        {
            GameScene game = Run.Tutorial();
            Data.BestScore = best;
            Data.Level = 4;
            game.Click("Launch");
            Assert.True(Run.Until(game, () => Run.Open(game, Windows.BattleWindow)));
            game.Click("Surrender");
            game.Click("Yes");
            Assert.True(Run.Until(game, () => Run.Open(game, Windows.GameOverWindow)));
            game.Wait(6);
            Assert.Equal(kept ? best : Data.LastScore, Data.BestScore);
            Assert.Equal(Data.BestScore, Play.Text("bestRunScore"));
        }
    }

    [Fact]
    public void ASaveRoundTripsAndAFileWithAnotherTypeIsRefused()
    {
        Run.Tutorial();
        Data.Level = 7;
        Data.Golds = 42;
        Data.SerializableHand = new[] { 3, 1 };
        Data.SerializableTeam[1] = new SerializableActor { name = "Mage", level = 6, health = 20, maxHealth = 40, attack = 9 };
        Data.UnlockClass[4][2] = true;
        Data.SelectedSkin[4] = 2;
        SaveLoad.Save();
        Data.Level = 0;
        Data.Golds = 0;
        Data.SerializableTeam = null;
        Data.UnlockClass = null;
        SaveLoad.Load();
        Assert.Equal(7, Data.Level);
        Assert.Equal(42, Data.Golds);
        Assert.Equal(new[] { 3, 1 }, Data.SerializableHand);
        Assert.Equal(new object[] { "Mage", 6, 20, 40, 9 }, new object[] { Data.SerializableTeam[1].name, Data.SerializableTeam[1].level, Data.SerializableTeam[1].health, Data.SerializableTeam[1].maxHealth, Data.SerializableTeam[1].attack });
        Assert.True(Data.UnlockClass[4][2]);
        Assert.Equal(2, Data.SelectedSkin[4]);

        // The file is overwritten with a serialized List<int> instead of the save's own type, and
        // Load must then throw SerializationException.
        using (FileStream file = File.Create(Application.persistentDataPath + "/savedGames.gd"))
            new BinaryFormatter().Serialize(file, new List<int> { 7 });
        Assert.Throws<SerializationException>(() => SaveLoad.Load());
    }
}
