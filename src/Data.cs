/*
 * Process-wide static state that the game's scripts read and write directly between frames and
 * scenes. It holds the current run: team, monsters, hand, selection flags and over-time values. It
 * also holds unlock and skin tables, counters, scores and transition values. SaveLoad writes a
 * subset of these fields and restores them in place, while the rest live only in memory.
 */
using UnityEngine;

public static class Data
{
    /// <summary>
    /// Level is first in the save stream, and SaveLoad writes and reads the persisted fields in one
    /// fixed order.
    /// </summary>
    public static int Level;
    public static int NumberOfSlots;
    public static bool MessageDisplayed;
    public static string LastSpellName;
    public static int INDEXATTACK;

    public static Actor[] Team;
    public static SerializableActor[] SerializableTeam;
    public static SerializableActor[] SerializablePlayerTemplate;
    public static int PlayersAlive;
    /// <summary>
    /// One flag per hand card, indexed by the digit after "Card_" in the card's name; Card writes
    /// it every frame and Coil reads it. readonly fixes only the array reference, not its entries.
    /// </summary>
    public static readonly bool[] ClickedCard = new bool[3];
    public static bool AnyActionClicked;
    
    public static Actor[] Monsters;
    public static Actor[] Boss;
    public static int MonstersAlive;

    public static Transform[] Hand;
    public static int[] SerializableHand;
    /// <summary>
    /// Indexed by an EventButton's sibling index, so it must be allocated with at least as many
    /// entries as those buttons before they update.
    /// </summary>
    public static bool[] HandClicked;
    public static bool Swaping;
    
    /// <summary>
    /// Moved by GameFcts.Transition at 1.5 per second and pushed to the transition material's
    /// _Cutoff; Range does not clamp the value, so a step can leave it slightly below 0 or above 1.
    /// </summary>
    [Range(0f, 1f)]
    public static float CutoffValue;
    [Range(0.8f, 1f)]
    public static float FadeValue;

    public static int DotValueAllies;
    public static int HotValueAllies;
    public static int DotValueEnnemies;
    public static int HotValueEnnemies;

    public static bool OnEvent;
    public static bool OnBattleTurn;
    public static bool OnBoss;
    public static bool Continue;
    public static bool SaveFound;
    public static int LevelToGo;

    public static Sprite[] BarbarianSkins;
    public static Sprite[] BardSkins;
    public static Sprite[] BuffoonSkins;
    public static Sprite[] CrookSkins;
    public static Sprite[] DogSkins;
    public static Sprite[] MageSkins;
    public static Sprite[] PaladinSkins;
    public static Sprite[] PlagueSkins;
    public static Sprite[] PriestSkins;
    public static Sprite[] RogueSkins;
    public static Sprite[] SaboteurSkins;
    public static Sprite[] VampireSkins;
    public static Sprite[] WarriorSkins;
    
    public static bool[] BarbarianUnlock;
    public static bool[] BardUnlock;
    public static bool[] BuffoonUnlock;
    public static bool[] CrookUnlock;
    public static bool[] DogUnlock;
    public static bool[] MageUnlock;
    public static bool[] PaladinUnlock;
    public static bool[] PlagueUnlock;
    public static bool[] PriestUnlock;
    public static bool[] RogueUnlock;
    public static bool[] SaboteurUnlock;
    public static bool[] VampireUnlock;
    public static bool[] WarriorUnlock;

    /// <summary>
    /// SaveLoad writes UnlockClass to disk, not the per-class unlock arrays.
    /// </summary>
    public static bool[][] UnlockClass;
    public static Sprite[][] SkinClass;
    public static bool[] UnlockBackgrounds;
    public static Sprite[] SkinBackground;
    public static int[] SelectedSkin;
    public static int[] SelectedBackground;

    public static string[] MonstersName;
    public static int[] MonstersSlained;
    /// <summary>
    /// Both tutorial arrays start with fixed lengths, but Load replaces them with whatever arrays
    /// the save holds.
    /// </summary>
    public static bool[] TutorialIndex = new bool[9];
    public static bool[] TutorialPassed = new bool[4];
    
    public static bool Surrender;
    public static int CurrentGolds;
    public static bool TriggerOnceCurrentGolds;
    /// <summary>
    /// Saved gold total; SendMonsterToGoogle takes 10000 from it and saves right away.
    /// </summary>
    public static int Golds;
    public static bool DeployedGold;
    public static bool Ads;
    public static string LastScore;
    public static string BestScore;

    /// <summary>
    /// Fixed table of display names; readonly protects only the array reference.
    /// </summary>
    public static readonly string[] Weapons = { "Magic Spoon", "Nimbus 2000", "Sauron’s Ring", "Paper Sword", "Pokéball", "Excalibur", "Stand", "Gomu gomu no mi", "Senzu", "Wadô Ichimonji", "Master Sword", "Sharigan Eye", "Hidden Blade", "Infinity Gauntlet", "Pegasus Cloth", "Death Note", "Rabadon Staff", "Gon Fishing Rod", "Zanpakuto", "One Punch Man Glove", "Dragon Slayer Sword", "Vertical Maneuvring Equipment", "Books of Zeref", "Texas Smash", "Solar Tunic", "Kratos Chains", "Seven-league boots", "Keyblade", "Batarang", "Mjöllnir Hammer", "Portal Gun", "Frostmourne", "Lazer Saber", "TELT", "Invisibility Cloak", "Wololo", "Wabbajack", "Death Star", "Shooshadoo", "Lucille", "AT-AT", "John Wick", "ED-E", "Pip-Boy", "Crystal Ball", "Noisy Cricket", "Tetriminos", "Power Ring", "Koopa Troopa Shell", "Phaser Pistol Mk I", "Golden Gun", "Silenced Walther PPK", "Dagger of Time", "Twinned H&K USP Match pistols", "Isaac's Plasma Cutter", "Indiana Jones' Whip", "Scorpion's Spear", "Freddy Krueger's Razor", "Jason Voorhees' Machete", "Mario's Hammer", "Green Ranger's Dragon Dagger", "Kung Lao's Razor-Rimmed Hat", "MA37 Assault Rifle", "Gordan Freeman's Crowbar", "Mike's Ninchuka", "Donnie's Bo staff", "Leo's Katana", "Raf's Sai", "Shawn's Cricket Bat", "Gravity Gun", "Rip Ya a New One mark V", "Leatherface's Chainsaw", "Captain America's Shield", "Cloud's Buster Sword", "Proton Pack", "Kratos' Double-Chained Blades", "Sword of Omens", "Power Sword of Grayskull", "Mk2 Lancer assault Rifle", "Hylian Shield", "Bride's Katana", "Gun Blade", "Soul Edge", "BFG 9000" };
}
