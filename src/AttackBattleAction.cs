/*
 * Implements each named spell as a public method that SpellAction finds by reflection from the
 * action's name with its spaces removed, so "Ice Rain" runs IceRain. Every spell records its own
 * method name in Data.LastSpellName, and most then route effects through Himself, Monotarget,
 * MonotargetSameTarget or Multitarget. Those helpers pick the actors, play an animation keyed by
 * that recorded name, and pass a verb string to ChooseMethod, which calls the matching Actor
 * method. _lastTarget carries the index chosen by the latest Monotarget into MonotargetSameTarget,
 * so the two must run in that order on the same array.
 */
using System.Linq;
using UnityEngine;
using System.Reflection;
using System;

public class AttackBattleAction : GenericBattleAction
{
	private string _taunt;
	private int _lastTarget;
	/// <summary>
	/// This is the pool Scam draws from. Entries are display names whose spaces are stripped before
	/// lookup, so "Blood Explosion" resolves to BloodExplosion.
	/// </summary>
	private static readonly string[] spellNames = { "Axe", "Rage", "Rally", "Nova",
		"Healing Halo","Slap", "Present", "Deal", "Bite", "Revenge", "Fireball", "Ice Rain", "Hammer", "Heal",
		"Virus", "Vaccine","Double Stab", "Vanish", "Smoke", "Explosion", "Succion", "Blood Explosion",
		"Double Hit", "Shield"
	};
	public AttackBattleAction() : base()
	{
	}

	/// <summary>
	/// Plays the user's jump and builds the log line with the user's color as an RGBA hex tag.
	/// Type.GetMethod(string) finds only public methods, so the private helpers below cannot be
	/// reached from a name, and an unmatched name leaves just the jump and the message.
	/// </summary>
	public override void SpellAction(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		user.UseSpell();
		message = "<color=#" + ColorUtility.ToHtmlStringRGBA(user.color) + ">" + user.name
						 + "</color> used <i>" + name + "</i> !";

		string methName = name.Replace(" ", string.Empty);
		Type thisType = this.GetType();
		MethodInfo theMethod = thisType.GetMethod(methName);
		if (theMethod != null)
		{
			theMethod.Invoke(this, new object[] { user, userTeam, otherTeam });
		}
	}

	/// <summary>
	/// Applies the effect to the user. Animations are skipped for the listed spells, and Explosion
	/// plays the Fireball effect on the user in place of its own.
	/// </summary>
	private void Himself(Actor user, string methodName, int value)
	{
		if (Data.LastSpellName != "Slap" && Data.LastSpellName != "Succion" && Data.LastSpellName != "Explosion"
			&& Data.LastSpellName != "Virus" && Data.LastSpellName != "Vaccine" && Data.LastSpellName != "VampiricFang")
		{
			AnimatedEffectController.CallAnimEffect(Data.LastSpellName, user.g0.transform);
		}

		if (Data.LastSpellName == "Explosion")
		{
			AnimatedEffectController.CallAnimEffect("Fireball", user.g0.transform);
		}

		ChooseMethod(user, methodName, value);
	}

	/// <summary>
	/// Records which targets are dead and returns with no effect when GameFcts.AreAllTrue holds for
	/// those flags.
	/// </summary>
	private void Monotarget(Actor user, Actor[] targets, string methodName, int value)
	{
		bool[] isDead = new bool[targets.Length];
		int j = 0;
		foreach (Actor member in targets)
		{
			isDead[j] = !member.alive;
			j++;
		}
		if (GameFcts.AreAllTrue(isDead)) { return; }

		// Redraws a random index until it lands on a living actor. For example, with 4 targets and
		// only one alive, each draw has a 1 in 4 chance.
		int i = UnityEngine.Random.Range(0, targets.Length);
		while (!targets[i].alive)
		{
			i = UnityEngine.Random.Range(0, targets.Length);
		}
		_lastTarget = i;
		AnimatedEffectController.CallAnimEffect(Data.LastSpellName, targets[i].g0.transform);

		ChooseMethod(targets[i], methodName, value);
	}
	private void MonotargetSameTarget(Actor user, Actor[] targets, string methodName, int value)
	{
		// There is no alive check, so a follow-up still lands when the preceding hit killed the
		// target.
		AnimatedEffectController.CallAnimEffect(Data.LastSpellName, targets[_lastTarget].g0.transform);

		ChooseMethod(targets[_lastTarget], methodName, value);
	}

	private void Multitarget(Actor user, Actor[] targets, string methodName, int value)
	{
		// Each living target gets its own animation and the full value, and dead targets are
		// skipped.
		foreach (Actor target in targets)
		{
			if (!target.alive)
				continue;
			AnimatedEffectController.CallAnimEffect(Data.LastSpellName, target.g0.transform);

			ChooseMethod(target, methodName, value);
		}
	}

	private void ChooseMethod(Actor target, string methodName, int value)
	{
		// Unknown verbs fall through to default and do nothing.
		switch (methodName)
		{
			case "IncreaseHealth":
				target.IncreaseHealth(value);
				break;
			case "DecreaseHealth":
				target.DecreaseHealth(value);
				break;
			case "IncreaseMaxHealth":
				target.IncreaseMaxHealth(value);
				break;
			case "DecreaseMaxHealth":
				target.DecreaseMaxHealth(value);
				break;
			case "IncreaseAttack":
				target.IncreaseAttack(value);
				break;
			case "DecreaseAttack":
				target.DecreaseAttack(value);
				break;
			// Both level-up verbs apply the same 3 percent growth with text shown, and both
			// level-down verbs likewise behave the same.
			case "IncreaseLevel":
				target.IncreaseLevel(value, 3f, true);
				break;
			case "IncreaseLevelHero":
				target.IncreaseLevel(value, 3f, true);
				break;
			case "DecreaseLevel":
				target.DecreaseLevel(value,3f);
				break;
			case "DecreaseLevelHero":
				target.DecreaseLevel(value, 3f);
				break;
			case "DoT":
				// DoT and HoT cancel each other: a DoT on a HoT target only clears the HoT, and
				// the reverse also holds, so the value argument is ignored here.
				if (target.hot)
				{
					target.hot = false;

				}
				else
				{
					target.dot = true;
				}
				break;
			case "HoT":
				if (target.dot)
				{
					target.dot = false;

				}
				else
				{
					target.hot = true;
				}
				break;
			case "Evasion":
				// Sets the flag that makes Actor.DecreaseHealth show Evade in place of damage.
				target.evasion = true;
				break;

			default:
				break;
		}
	}



	public void Axe(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		_taunt = "Taste my axe !";
		// GetCurrentMethod().Name yields "Axe", and each spell uses this same line to key its
		// animation and Himself's exclusion checks.
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		Monotarget(user, otherTeam, "DecreaseHealth", user.attack);
	}
	public void Rage(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		_taunt = "That's my secret power !";
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		// user.level / 10 is integer division before rounding, so level 25 gives 2 + 4 = 6 attack.
		Himself(user, "IncreaseAttack", Mathf.RoundToInt(user.level / 10) + 4);
	}
	public void Rally(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		_taunt = "Companions, charge !";
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		// Every living ally, the user included, gains level/10 + 1 attack.
		Multitarget(user, userTeam, "IncreaseAttack", Mathf.RoundToInt(user.level / 10) + 1);
	}
	public void Nova(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		_taunt = "Be the light with us and against our ennemies !";
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		// The same amount heals all living allies and hurts all living enemies: attack 10 gives 3.
		int healthpoints = Mathf.RoundToInt(user.attack / 3);
		Multitarget(user, userTeam, "IncreaseHealth", healthpoints);
		Multitarget(user, otherTeam, "DecreaseHealth", healthpoints);
	}
	public void Slap(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		_taunt = "Take this, bounder !";
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		// Random.Range with int bounds excludes the maximum, so handy is 1 or 2. With attack 10
		// the hit is RoundToInt(7.5)=8 or 15.
		int handy = UnityEngine.Random.Range(1, 3);
		Monotarget(user, otherTeam, "DecreaseHealth", handy == 1 ? Mathf.RoundToInt(user.attack * 0.75f) : Mathf.RoundToInt(user.attack * 1.5f));
		// Costs the user handy levels, and only while its level stays above that cost.
		if (user.level > handy)
		{
			Himself(user, "DecreaseLevelHero", handy);
		}
	}
	public void Present(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		_taunt = "Oh ! A Present ! What a good day !";
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		Himself(user, "IncreaseLevelHero", 2);
	}
	public void Deal(Actor user, Actor[] userTeam, Actor[] targets)
	{
		_taunt = "Let the chance make his job !";
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		// Adds the user's own attack, doubling it.
		Himself(user, "IncreaseAttack", user.attack);
	}
	public void Scam(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{

		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		// The invoked spell overwrites LastSpellName again. Scam is not in spellNames, so it
		// cannot call itself.
		int randomSpell = UnityEngine.Random.Range(0, spellNames.Length);
		string methName = spellNames[randomSpell];
		methName = methName.Replace(" ", string.Empty);
		Type thisType = this.GetType();
		MethodInfo theMethod = thisType.GetMethod(methName);
		if (theMethod != null)
		{
			theMethod.Invoke(this, new object[] { user, userTeam, otherTeam });
		}
	}
	public void Bite(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		_taunt = "Woof woof !";
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		// Damage is attack times living enemies, e.g. 3 alive and attack 5 give 15.
		int numberAlive = otherTeam.Count(o => o.alive);
		int damage = user.attack * numberAlive;
		Monotarget(user, otherTeam, "DecreaseHealth", damage);
	}
	public void Revenge(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		_taunt = "Grrrrroaaar !";
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		// Each dead ally adds another multiple of attack: attack 6 with 2 fallen gives 18.
		int numberDead = userTeam.Count(u => !u.alive);
		int damage = user.attack + (user.attack * numberDead);
		Monotarget(user, otherTeam, "DecreaseHealth", damage);
	}
	public void Fireball(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		_taunt = "What a brillant spell !";
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		// The exclusive upper bound gives 1 to 2*attack-1, so attack 5 deals 1 to 9.
		int damage = UnityEngine.Random.Range(1, user.attack * 2);
		Monotarget(user, otherTeam, "DecreaseHealth", damage);
	}

	public void IceRain(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		_taunt = "Don't get cold guys !";
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		// One roll is shared by every living enemy.
		int damage = UnityEngine.Random.Range(1, user.attack);
		Multitarget(user, otherTeam, "DecreaseHealth", damage);
	}

	public void Hammer(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		_taunt = "For justice !";
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		Monotarget(user, otherTeam, "DecreaseHealth", user.attack);
		// Lowers the attack of the enemy just hit by level/10 + 1.
		MonotargetSameTarget(user, otherTeam, "DecreaseAttack", Mathf.RoundToInt(user.level / 10) + 1);
	}

	public void Heal(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		_taunt = "Let the light shine !";
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		Monotarget(user, userTeam, "IncreaseHealth", user.attack);
	}

	public void HealingHalo(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		_taunt = "Get my companions blessed !";
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		// Every living ally heals attack/4, then one random living ally gains level/10 + 1 max
		// health.
		Multitarget(user, userTeam, "IncreaseHealth", Mathf.RoundToInt(user.attack / 4));
		Monotarget(user, userTeam, "IncreaseMaxHealth", Mathf.RoundToInt(user.level / 10) + 1);
	}

	public void Virus(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		_taunt = "A poison ? No, an invention !";
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		// The DoT amount goes into Data before the flag is set. The 0 passed below is unused by
		// the DoT verb.
		Data.DotValueAllies = Mathf.RoundToInt(user.attack / 2);
		Monotarget(user, otherTeam, "DoT", 0);
		Himself(user, "IncreaseAttack", Mathf.RoundToInt(user.level / 10) + 1);
	}

	public void Vaccine(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		_taunt = "My creations are all good !";
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		// The HoT amount is stored first, for the same reason as in Virus.
		Data.HotValueAllies = Mathf.RoundToInt(user.attack / 2);
		Monotarget(user, userTeam, "HoT", 0);
		Himself(user, "IncreaseAttack", Mathf.RoundToInt(user.level / 10) + 1);
	}
	public void DoubleStab(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		_taunt = "One shot, one death !";
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		int damage = user.attack * 2;
		Monotarget(user, otherTeam, "DecreaseHealth", damage);
	}
	public void Vanish(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		_taunt = "Let me stay a secret for you !";
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		Himself(user, "Evasion", 0);
	}
	public void Smoke(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		_taunt = "Hiiiiiihihihihiiiii !";
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		// Every living ally gets evasion, the user included.
		Multitarget(user, userTeam, "Evasion", 0);
	}

	public void Explosion(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		_taunt = "BoOoOoOM !";
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		// Five times attack to each living enemy.
		int damage = user.attack * 5;
		Multitarget(user, otherTeam, "DecreaseHealth", damage);
		// The 9999 self-hit drops the user to 0 unless its evasion flag is set.
		Himself(user, "DecreaseHealth", 9999);
	}

	public void Succion(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		_taunt = "Let me taste your blood !";
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		Monotarget(user, otherTeam, "DecreaseHealth", user.attack);

		// The user heals even when Monotarget found no living enemy.
		int healed = Mathf.RoundToInt(user.attack / 3);
		Himself(user, "IncreaseHealth", healed);
	}

	public void BloodExplosion(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		_taunt = "Taste my real blood power !";
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		// The self-hit lands first, so the damage uses the lowered health. With attack 8, max 50
		// and health 40, the user loses 4 and deals 4 + 14 = 18.
		Himself(user, "DecreaseHealth", Mathf.RoundToInt(user.health / 10));
		int damage = Mathf.RoundToInt(user.attack / 2) + user.maxHealth - user.health;
		Multitarget(user, otherTeam, "DecreaseHealth", damage);
	}

	public void DoubleHit(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		_taunt = "One hit ? No, Two !";
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		// Length counts dead members too. With several enemies, the two hits are separate random
		// picks and may strike the same one.
		if (otherTeam.Length == 1)
		{
			Monotarget(user, otherTeam, "DecreaseHealth", user.attack * 2);
		}
		else
		{
			Monotarget(user, otherTeam, "DecreaseHealth", user.attack);
			Monotarget(user, otherTeam, "DecreaseHealth", user.attack);
		}
	}

	public void Shield(Actor user, Actor[] userTeam, Actor[] targets)
	{
		_taunt = "Armor Up !";
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		Himself(user, "IncreaseMaxHealth", Mathf.RoundToInt(user.level / 10) + 2);
	}
	/// <summary>
	/// The spells from here on are not in spellNames, so Scam never picks them, and they run only
	/// when an action's name matches.
	/// </summary>
	public void BowShot(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		Monotarget(user, otherTeam, "DecreaseHealth", user.attack);
	}

	public void VampiricFang(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		Monotarget(user, otherTeam, "DecreaseHealth", user.attack);
		int healed = Mathf.RoundToInt(user.attack / 3);
		// Himself skips the animation for VampiricFang, so only the bite on the target animates.
		Himself(user, "IncreaseHealth", healed);
	}

	public void Paw(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		Monotarget(user, otherTeam, "DecreaseHealth", user.attack);
	}

	public void Evade(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		Himself(user, "Evasion", 0);
	}

	public void StormBones(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		// Integer division: attack 7 gives 2 to each living enemy.
		int damage = Mathf.RoundToInt(user.attack / 3);
		Multitarget(user, otherTeam, "DecreaseHealth", damage);
	}

	public void Bzzz(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		int damage = Mathf.RoundToInt(user.attack / 3);
		Multitarget(user, otherTeam, "DecreaseHealth", damage);
	}

	public void DarkCare(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		Monotarget(user, userTeam, "IncreaseHealth", user.attack);
	}

	public void Dive(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		Monotarget(user, otherTeam, "DecreaseHealth", user.attack);
	}
	public void DeathBite(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		Monotarget(user, otherTeam, "DecreaseHealth", user.attack);
	}
	public void CommonBite(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		Monotarget(user, otherTeam, "DecreaseHealth", user.attack);
	}
	public void DirtyHeal(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		int healed = Mathf.RoundToInt(user.attack / 3);
		Multitarget(user, userTeam, "IncreaseHealth", healed);
	}
	public void BoneHit(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		Monotarget(user, otherTeam, "DecreaseHealth", user.attack);
	}
	public void Fang(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		Monotarget(user, otherTeam, "DecreaseHealth", user.attack);
	}
	public void BonesWave(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		int damage = Mathf.RoundToInt(user.attack / 3);
		Multitarget(user, otherTeam, "DecreaseHealth", damage);
	}

	public void DoubleBone(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		Monotarget(user, otherTeam, "DecreaseHealth", user.attack);
		// Two independent random picks, so the same enemy can be hit twice.
		Monotarget(user, otherTeam, "DecreaseHealth", user.attack);
	}

	public void OneShot(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		Monotarget(user, otherTeam, "DecreaseHealth", user.attack);
	}

	public void Venimous(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		// Integer division can store 0, for example with attack 4.
		Data.DotValueEnnemies = Mathf.RoundToInt(user.attack / 5);
		Monotarget(user, otherTeam, "DoT", 0);
	}
	public void WordOfPain(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		Monotarget(user, otherTeam, "DecreaseHealth", user.attack);
	}
	public void WordOfDeliverance(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		// Heals twice attack, capped at the user's maxHealth.
		Himself(user, "IncreaseHealth", user.attack * 2);
	}
	public void DarkProphety(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		Data.DotValueEnnemies = 1;
		Multitarget(user, otherTeam, "DoT", 0);
	}
	public void DoomedCoin(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		// 0 hurts an enemy and lowers its attack by 1. 1 heals a random ally and lowers that
		// ally's attack by 1, a change DecreaseAttack refuses if attack would drop to 0.
		int coin = UnityEngine.Random.Range(0, 2);

		if (coin == 0)
		{
			Monotarget(user, otherTeam, "DecreaseHealth", user.attack);
			MonotargetSameTarget(user, otherTeam, "DecreaseAttack", 1);
		}
		else
		{

			Monotarget(user, userTeam, "IncreaseHealth", user.attack);
			MonotargetSameTarget(user, userTeam, "DecreaseAttack", 1);
		}
	}
	public void CursedTreasure(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		Monotarget(user, otherTeam, "DecreaseHealth", user.attack);
		// Raises the attack of the enemy just hit by half the user's attack.
		MonotargetSameTarget(user, otherTeam, "IncreaseAttack", Mathf.RoundToInt(user.attack / 2));
	}
	public void Fraud(Actor user, Actor[] userTeam, Actor[] otherTeam)
	{
		Data.LastSpellName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
		// One random living ally, possibly the user, gains 2 attack.
		Monotarget(user, userTeam, "IncreaseAttack", 2);
	}
}
