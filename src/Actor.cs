/*
 * Holds one combatant's stats and battle flags and applies each stat change together with floating
 * text at g0's transform through AnimatedTextController. Shake and jump motions go through a
 * ShakeManager clone made in Awake. For heroes they act on the RectTransform of g0's parent, and
 * otherwise on g0's own, so g0 must be set before any of these calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class Actor : ScriptableObject
{
	public string name;
	public bool hero;
	public bool enhancedActor;
	public Sprite sprite;
	public Sprite enhancedSprite;
	public GameObject g0;
	public Color color;
	public int level;
	public int health;
	public int maxHealth;
	public int attack;
	public bool evasion;
	public bool dot;
	public bool hot;
	public bool hit;
	public AttackBattleAction[] spells;
	public bool attacked;

	private GameObject shakeManagerPrefab;
	private GameObject shakeManagerClone;

	/// <summary>
	/// This also runs for copies made by Clone, because CreateInstance calls Awake, so each
	/// instance gets its own ShakeManager clone in the scene.
	/// </summary>
	public void Awake()
	{
		// We initialize the floating text manager
		AnimatedTextController.Initialize();
		// Load a prefab with the ShakeManager as a component into a gameobject
		this.shakeManagerPrefab = Resources.Load("Prefabs/Managers/ShakeManager", typeof(GameObject)) as GameObject;
		// Instantiate the Gameobject into a clone
		this.shakeManagerClone = Object.Instantiate(shakeManagerPrefab, Vector3.zero, Quaternion.identity);
	}

	public bool alive
	{
		// DecreaseHealth clamps health at 0, but DecreaseMaxHealth and DecreaseLevel can push it
		// below zero.
		get { return health > 0; }
	}
	public void UseSpell()
	{
		shakeManagerClone.GetComponent<ShakeManager>().Jump(hero ? g0.transform.parent.GetComponent<RectTransform>() : g0.GetComponent<RectTransform>(), 1f, 2.5f);
	}
	public void Jump(float time, float strength)
	{
		shakeManagerClone.GetComponent<ShakeManager>().Jump(hero ? g0.transform.parent.GetComponent<RectTransform>() : g0.GetComponent<RectTransform>(), time, strength);
	}


	/// <summary>
	/// Evasion blocks the whole hit and shows Evade without clearing the flag. An actor already at
	/// 0 health gets no shake or number but is still marked hit. Otherwise, health 5 taking 8 drops
	/// to -3 and is clamped to 0.
	/// </summary>
	public void DecreaseHealth(int value)
	{
		if (!evasion)
		{
			if (health != 0)
			{
				shakeManagerClone.GetComponent<ShakeManager>().Shake(hero ? g0.transform.parent.GetComponent<RectTransform>() : g0.GetComponent<RectTransform>(), 1f, 1f);
				AnimatedTextController.CreateFloatingText(value.ToString(), g0.transform);
			}
			hit = true;
			health -= value;
			if (health < 0)
			{
				health = 0;
			}

		}
		else
		{
			AnimatedTextController.CreateSlideText("Evade", g0.transform);
		}
	}
	/// <summary>
	/// The text shows the requested amount, not the amount gained: health 18 of 20 healed by 5
	/// shows 5 and ends at 20. There is no alive check, so an actor at 0 health is raised above
	/// zero.
	/// </summary>
	public void IncreaseHealth(int value)
	{
		AnimatedTextController.CreateHealText(value.ToString(), g0.transform);
		health += value;
		if (health > maxHealth)
		{
			health = maxHealth;
		}

	}

	public void ResetHealth()
	{
		health = maxHealth;
	}

	public void IncreaseAttack(int value)
	{
		string text = "+ " + value.ToString() + " ATK";
		AnimatedTextController.CreateBoostText(text, g0.transform);

		attack += value;
	}

	/// <summary>
	/// The text always appears, but the change applies only if attack stays above 0: attack 3
	/// lowered by 3 stays 3.
	/// </summary>
	public void DecreaseAttack(int value)
	{
		string text = "- " + value.ToString() + " ATK";
		AnimatedTextController.CreateDownText(text, g0.transform);
		if (attack - value > 0)
		{
			attack -= value;
		}
	}
	public void IncreaseMaxHealth(int value)
	{
		string text = "+ " + value.ToString() + " HP";
		AnimatedTextController.CreateBoostText(text, g0.transform);
		maxHealth = maxHealth + value;
		health = health + value;
	}
	/// <summary>
	/// Both values drop with no floor, so health can reach zero or less.
	/// </summary>
	public void DecreaseMaxHealth(int value)
	{
		string text = "- " + value.ToString() + " HP";
		AnimatedTextController.CreateDownText(text, g0.transform);
		Mathf.Lerp(maxHealth, maxHealth - value, Time.deltaTime);
		Mathf.Lerp(health, health - value, Time.deltaTime);

		maxHealth = maxHealth - value;
		health = health - value;
	}
	/// <summary>
	/// Each level compounds on the previous one, and health's gain uses the already raised
	/// maxHealth. With percent 3, maxHealth 100 becomes 104, health gains RoundToInt(3.12)+1=4, and
	/// attack 10 becomes 11.
	/// </summary>
	public void IncreaseLevel(int value, float percent, bool display)
	{
		string text = "+ " + value.ToString() + " LVL";

		if (display)
		{
			AnimatedTextController.CreateBoostText(text, g0.transform);
		}

		level += value;
		for (int i = 0; i < value; i++)
		{
			maxHealth = maxHealth + Mathf.RoundToInt(maxHealth * (percent / 100)) + 1;
			health = health + Mathf.RoundToInt(maxHealth * (percent / 100)) + 1;
			attack = attack + Mathf.RoundToInt(attack * (percent / 100)) + 1;
		}

	}
	/// <summary>
	/// This returns with no text at level 1 or lower. Each step mirrors IncreaseLevel, with
	/// health's loss taken from the already lowered maxHealth: 104 drops to 100, and then health
	/// loses 4.
	/// </summary>
	public void DecreaseLevel(int value, float percent)
	{
		if (level <= 1)
		{
			return;
		}
		string text = "- " + value.ToString() + " LVL";
		AnimatedTextController.CreateDownText(text, g0.transform);

		level -= value;
		for (int i = 0; i < value; i++)
		{
			maxHealth = maxHealth - 1 - Mathf.RoundToInt(maxHealth * (percent / 100));
			health = health - 1 - Mathf.RoundToInt(maxHealth * (percent / 100));
			attack = attack - 1 - Mathf.RoundToInt(attack * (percent / 100));
		}

	}

	/// <summary>
	/// This is a shallow copy, so the sprites, g0 and the spells array are shared with the source.
	/// </summary>
	public T Clone<T>() where T : Actor
	{
		T instance = ScriptableObject.CreateInstance<T>();
		instance.name = name;
		instance.hero = hero;
		instance.enhancedActor = enhancedActor;
		instance.sprite = sprite;
		instance.enhancedSprite = enhancedSprite;
		instance.g0 = g0;
		instance.color = color;
		instance.level = level;
		instance.health = health;
		instance.maxHealth = maxHealth;
		instance.attack = attack;
		instance.evasion = evasion;
		instance.dot = dot;
		instance.hot = hot;
		instance.hit = hit;
		instance.spells = spells;
		instance.attacked = attacked;
		return instance;
	}
}
