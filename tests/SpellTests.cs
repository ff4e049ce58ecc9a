/*
 * Casts every spell of each player, monster and boss template through
 * AttackBattleAction.SpellAction on cloned fighters, then checks the result against a table keyed
 * by the spell name without spaces. Fighter gives every clone level 1, attack 10 and max health
 * 100, so the expected numbers are fixed. Cast keeps clones from before the cast so each check can
 * compare before and after. The main test looks every spell up in the table, so a spell with no
 * entry fails there. The set of cast names must equal the table's keys, so an entry that no actor
 * casts also fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every spell method of AttackBattleAction, cast through the actors of the data file that have
/// it, on a team of the caster, a wounded ally and a dead ally, against three foes.
/// </summary>
public class SpellTests
{
    /// <summary>
    /// One cast seen from the caster's side: the caster, its allies (the caster included) and its
    /// foes. The health and attack sums let an effect be checked without knowing which target it
    /// hit.
    /// </summary>
    private sealed class Fight
    {
        public Actor User;
        public Actor[] Allies, Foes;

        public int AllyHealth { get { return Allies.Sum(a => a.health); } }
        public int FoeHealth { get { return Foes.Sum(a => a.health); } }
        public int AllyAttack { get { return Allies.Sum(a => a.attack); } }
        public int FoeAttack { get { return Foes.Sum(a => a.attack); } }
    }

    /// <summary>
    /// Only health varies between fighters, because level, attack and max health are pinned. Each
    /// clone gets its own g0 under Canvas/GameWindow, where combat texts are placed.
    /// </summary>
    private static Actor Fighter(Actor template, int health)
    {
        Actor actor = template.Clone<Actor>();
        actor.level = 1;
        actor.attack = 10;
        actor.maxHealth = 100;
        actor.health = health;
        actor.g0 = new GameObject(actor.name);
        actor.g0.transform.SetParent(GameObject.Find("Canvas/GameWindow").transform, false);
        return actor;
    }

    /// <summary>
    /// The ally line is the caster at 50 health, a wounded ally at 50 and a dead ally at 0. The
    /// foes are three clones of the other template at 100. The before copies are cloned ahead of
    /// SpellAction.
    /// </summary>
    private static Fight Cast(Actor caster, AttackBattleAction spell, Actor other, out Fight before)
    {
        var fight = new Fight { User = Fighter(caster, 50) };
        fight.Allies = new[] { fight.User, Fighter(other, 50), Fighter(other, 0) };
        fight.Foes = new[] { Fighter(other, 100), Fighter(other, 100), Fighter(other, 100) };
        before = new Fight
        {
            User = fight.User.Clone<Actor>(),
            Allies = fight.Allies.Select(a => a.Clone<Actor>()).ToArray(),
            Foes = fight.Foes.Select(a => a.Clone<Actor>()).ToArray()
        };
        spell.SpellAction(fight.User, fight.Allies, fight.Foes);
        return fight;
    }

    /// <summary>
    /// Each check takes the fight before and after the cast. At attack 10 one hit takes 10 off the
    /// foe total. Nova raises the caster and the wounded ally from 50 to 53, leaves the dead ally
    /// at 0 and drops each foe to 97. HealingHalo's 201 is the two living allies' max health of 100
    /// each, plus one. DoomedCoin accepts either the foe side losing 10 health and 1 attack, or the
    /// ally side gaining 10 health and losing 1 attack.
    /// </summary>
    private static readonly Dictionary<string, Action<Fight, Fight>> Effects = new Dictionary<string, Action<Fight, Fight>>
    {
        ["Axe"] = (b, a) => Assert.Equal(b.FoeHealth - 10, a.FoeHealth),
        ["Rage"] = (b, a) => Assert.Equal(14, a.User.attack),
        ["Rally"] = (b, a) => Assert.Equal(new[] { 11, 11, 10 }, a.Allies.Select(x => x.attack)),
        ["Nova"] = (b, a) => { Assert.Equal(new[] { 53, 53, 0 }, a.Allies.Select(x => x.health)); Assert.All(a.Foes, f => Assert.Equal(97, f.health)); },
        ["HealingHalo"] = (b, a) => { Assert.Equal(b.AllyHealth + 5, a.AllyHealth); Assert.Equal(201, a.Allies.Take(2).Sum(x => x.maxHealth)); },
        ["Slap"] = (b, a) => Assert.Contains(b.FoeHealth - a.FoeHealth, new[] { 8, 15 }),
        ["Present"] = (b, a) => Assert.Equal(3, a.User.level),
        ["Deal"] = (b, a) => Assert.Equal(20, a.User.attack),
        ["Scam"] = (b, a) => Assert.NotEqual("Scam", Data.LastSpellName),
        ["Bite"] = (b, a) => Assert.Equal(b.FoeHealth - 30, a.FoeHealth),
        ["Revenge"] = (b, a) => Assert.Equal(b.FoeHealth - 20, a.FoeHealth),
        ["Fireball"] = (b, a) => Assert.InRange(b.FoeHealth - a.FoeHealth, 1, 19),
        ["IceRain"] = (b, a) => { Assert.Single(a.Foes.Select(f => f.health).Distinct()); Assert.InRange(100 - a.Foes[0].health, 1, 9); },
        ["Hammer"] = (b, a) => { Actor hit = a.Foes.Single(f => f.health == 90); Assert.Equal(9, hit.attack); },
        ["Heal"] = (b, a) => Assert.Contains(60, a.Allies.Select(x => x.health)),
        ["Virus"] = (b, a) => { Assert.Single(a.Foes, f => f.dot); Assert.Equal(5, Data.DotValueAllies); Assert.Equal(11, a.User.attack); },
        ["Vaccine"] = (b, a) => { Assert.Single(a.Allies, x => x.hot && x.alive); Assert.Equal(5, Data.HotValueAllies); Assert.Equal(11, a.User.attack); },
        ["DoubleStab"] = (b, a) => Assert.Equal(b.FoeHealth - 20, a.FoeHealth),
        ["Vanish"] = (b, a) => Assert.Equal(new[] { true, false, false }, a.Allies.Select(x => x.evasion)),
        ["Smoke"] = (b, a) => Assert.Equal(new[] { true, true, false }, a.Allies.Select(x => x.evasion)),
        ["Explosion"] = (b, a) => { Assert.All(a.Foes, f => Assert.Equal(50, f.health)); Assert.False(a.User.alive); },
        ["Succion"] = (b, a) => { Assert.Equal(b.FoeHealth - 10, a.FoeHealth); Assert.Equal(53, a.User.health); },
        ["BloodExplosion"] = (b, a) => { Assert.Equal(45, a.User.health); Assert.All(a.Foes, f => Assert.Equal(40, f.health)); },
        ["DoubleHit"] = (b, a) => Assert.Equal(b.FoeHealth - 20, a.FoeHealth),
        ["Shield"] = (b, a) => { Assert.Equal(102, a.User.maxHealth); Assert.Equal(52, a.User.health); },
        ["BowShot"] = OneHit, ["Paw"] = OneHit, ["Dive"] = OneHit, ["DeathBite"] = OneHit, ["CommonBite"] = OneHit,
        ["BoneHit"] = OneHit, ["Fang"] = OneHit, ["OneShot"] = OneHit, ["WordOfPain"] = OneHit,
        ["VampiricFang"] = (b, a) => { Assert.Equal(b.FoeHealth - 10, a.FoeHealth); Assert.Equal(53, a.User.health); },
        ["Evade"] = (b, a) => Assert.True(a.User.evasion),
        ["StormBones"] = ThirdOnAll, ["Bzzz"] = ThirdOnAll, ["BonesWave"] = ThirdOnAll,
        ["DarkCare"] = (b, a) => Assert.Contains(60, a.Allies.Select(x => x.health)),
        ["DirtyHeal"] = (b, a) => Assert.Equal(new[] { 53, 53, 0 }, a.Allies.Select(x => x.health)),
        ["DoubleBone"] = (b, a) => Assert.Equal(b.FoeHealth - 20, a.FoeHealth),
        ["Venimous"] = (b, a) => { Assert.Single(a.Foes, f => f.dot); Assert.Equal(2, Data.DotValueEnnemies); },
        ["WordOfDeliverance"] = (b, a) => Assert.Equal(70, a.User.health),
        ["DarkProphety"] = (b, a) => { Assert.All(a.Foes, f => Assert.True(f.dot)); Assert.Equal(1, Data.DotValueEnnemies); },
        ["DoomedCoin"] = (b, a) => Assert.True((a.FoeHealth == b.FoeHealth - 10 && a.FoeAttack == b.FoeAttack - 1) || (a.AllyHealth == b.AllyHealth + 10 && a.AllyAttack == b.AllyAttack - 1)),
        ["CursedTreasure"] = (b, a) => { Actor hit = a.Foes.Single(f => f.health == 90); Assert.Equal(15, hit.attack); },
        ["Fraud"] = (b, a) => Assert.Equal(b.AllyAttack + 2, a.AllyAttack),
    };

    /// <summary>
    /// A single hit at the caster's attack of 10 on one foe.
    /// </summary>
    private static void OneHit(Fight b, Fight a) { Assert.Equal(b.FoeHealth - 10, a.FoeHealth); }

    /// <summary>
    /// Every foe ends at 97, three below its 100.
    /// </summary>
    private static void ThirdOnAll(Fight b, Fight a) { Assert.All(a.Foes, f => Assert.Equal(97, f.health)); }

    /// <summary>
    /// Every caster fights clones of monsterTemplate[0]. Each spell must name a public method of
    /// AttackBattleAction, and its text must read "&lt;actor&gt; used &lt;spell&gt; !" after
    /// GameScene.Plain.
    /// </summary>
    [Fact]
    public void EverySpellOfTheActorsDoesWhatItSays()
    {
        GameScene game = Run.Tutorial();
        Templates templates = game.Canvas.GetComponent<Templates>();
        Actor[] actors = templates.playerTemplate.Concat(templates.monsterTemplate).Concat(templates.bossTemplate).ToArray();
        var cast = new HashSet<string>();
        foreach (Actor actor in actors)
        {
            foreach (AttackBattleAction spell in actor.spells)
            {
                // A name such as "Double Stab" becomes "DoubleStab", which is both the method name
                // and the table key.
                string method = spell.name.Replace(" ", string.Empty);
                Assert.NotNull(typeof(AttackBattleAction).GetMethod(method));
                Fight after = Cast(actor, spell, templates.monsterTemplate[0], out Fight before);
                Effects[method](before, after);
                Assert.Equal($"{actor.name} used {spell.name} !", GameScene.Plain(spell.ToString()));
                cast.Add(method);
            }
        }
        Assert.Equal(Effects.Keys.OrderBy(k => k), cast.OrderBy(k => k));
    }

    /// <summary>
    /// With one foe dead and the other evading, the first spell of monster template 2 must leave
    /// them at 0 and 100. Once the evader is at 0 too, a second cast must leave both at 0.
    /// </summary>
    [Fact]
    public void SpellsMissDeadAndEvadingTargetsAndStopOnADeadTeam()
    {
        GameScene game = Run.Tutorial();
        Actor[] monsters = game.Canvas.GetComponent<Templates>().monsterTemplate;
        AttackBattleAction paw = monsters[2].spells[0];
        Actor user = Fighter(monsters[2], 50);
        Actor[] foes = { Fighter(monsters[0], 0), Fighter(monsters[0], 100) };
        foes[1].evasion = true;
        paw.SpellAction(user, new[] { user }, foes);
        Assert.Equal(new[] { 0, 100 }, foes.Select(f => f.health));
        foes[1].health = 0;
        paw.SpellAction(user, new[] { user }, foes);
        Assert.Equal(new[] { 0, 0 }, foes.Select(f => f.health));
    }

    /// <summary>
    /// Venimous on a target that has a heal over time must clear the hot without setting a dot. A
    /// second cast on the now plain target sets the dot.
    /// </summary>
    [Fact]
    public void ADotCancelsAHotAndAHotCancelsADot()
    {
        GameScene game = Run.Tutorial();
        Actor[] monsters = game.Canvas.GetComponent<Templates>().monsterTemplate;
        AttackBattleAction venimous = monsters.Single(m => m.spells[0].name == "Venimous").spells[0];
        Actor user = Fighter(monsters[0], 50);
        Actor target = Fighter(monsters[0], 50);
        target.hot = true;
        venimous.SpellAction(user, new[] { user }, new[] { target });
        Assert.False(target.hot || target.dot);
        venimous.SpellAction(user, new[] { user }, new[] { target });
        Assert.True(target.dot);
    }
}
