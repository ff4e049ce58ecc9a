/*
 * Spawns skill and attack particle effects at a target's on-screen position. It loads an
 * AnimatedEffect prefab from Resources, clones it under a canvas object and hands the clone a
 * scale. Each public entry point first finds the canvas and loads the prefab into the shared
 * static fields, then places the clone. CallAnimEffect leaves the placing to CreateAnimEffect,
 * while CallAttackAnimation repeats those steps inline and also swaps a texture on one child
 * renderer. Every call overwrites the static fields, so they only hold what the latest call looked
 * up, and each clone removes itself through AnimatedEffect.
 */
using UnityEngine;

public class AnimatedEffectController : MonoBehaviour
{
    /// <summary>
    /// Parent for new effects, looked up by hierarchy path on each public call; GameObject.Find
    /// gives null when the path is absent, and the later _canvas.transform access then throws.
    /// </summary>
    private static GameObject _canvas;
    /// <summary>
    /// Prefab to clone, reloaded from Resources on each public call; Resources.Load gives null for
    /// a wrong path, so a missing prefab makes the later Instantiate fail.
    /// </summary>
    private static AnimatedEffect _effect;
    
    /// <summary>
    /// Clones _effect under _canvas, so both statics must already be set by the caller, as
    /// CallAnimEffect does just before calling it.
    /// </summary>
    private static void CreateAnimEffect(Vector3 scale, Transform location)
    {
        var animEffect = Instantiate(_effect);
        // With worldPositionStays false the prefab's local transform values are kept relative to
        // the new parent; the world position is set explicitly on the next line.
        animEffect.transform.SetParent(_canvas.transform, false);
        // Takes x and y from the target but z from the canvas, so the effect sits in the canvas
        // plane: a target at (3, -2, 5) under a canvas at z 0 puts the effect at (3, -2, 0).
        animEffect.transform.position = new Vector3(location.position.x, location.position.y, _canvas.transform.position.z);
        // The scale is handed to the effect component, which stores it; the transform itself is
        // not resized here.
        animEffect.SetScale(scale);
    }

    /// <summary>
    /// Plays the generic attack effect at location and puts texture on its rune. Unlike
    /// CallAnimEffect it parents to GameWindow itself rather than its AnimEffects child, and it
    /// always uses scale 10.
    /// </summary>
    public static void CallAttackAnimation(Transform location, Texture2D texture)
    {
        _canvas = GameObject.Find("Canvas/GameWindow");
        _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/AttackEffect");

        Vector3 scale = new Vector3(10.0f, 10.0f, 10.0f);
        
        var animEffect = Instantiate(_effect);
        
        animEffect.transform.SetParent(_canvas.transform, false);
        
        animEffect.transform.position = new Vector3(location.position.x, location.position.y, _canvas.transform.position.z);
        animEffect.SetScale(scale);

        // Walks a fixed child path inside the prefab; if either child is renamed, Transform.Find
        // returns null and this line throws. Reading Renderer.material gives this clone its own
        // material instance, so the new texture does not reach the prefab or other clones.
        animEffect.transform.Find("S_extreme_side").transform.Find("Rune_triangle").GetComponent<Renderer>().material.mainTexture = texture;
    }
    
    /// <summary>
    /// Maps a skill name to a prefab and a uniform scale, then spawns it at location. Matching is
    /// exact and case-sensitive; unknown names, and null, fall to the default branch.
    /// </summary>
    public static void CallAnimEffect(string methodName, Transform location)
    {
        // Effects from this method go under GameWindow/AnimEffects, a different parent from the
        // one CallAttackAnimation uses.
        _canvas = GameObject.Find("Canvas/GameWindow/AnimEffects");

        Vector3 scale;
        // Every branch, default included, assigns both _effect and scale, which is what lets scale
        // be read after the switch. Several names share one prefab and differ only by scale or not
        // at all.
        switch (methodName)
        {
            case "Axe":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/AxeEffect");
                scale = new Vector3(8.0f, 8.0f, 8.0f);
                break;
            // Rage uses RageEffect at 15, while Rally and Deal below use the same prefab at 8.
            case "Rage":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/RageEffect");
                scale = new Vector3(15.0f, 15.0f, 15.0f);
                break;
            case "Rally":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/RageEffect");
                scale = new Vector3(8.0f, 8.0f, 8.0f);
                break;
            case "Nova":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/NovaEffect");
                scale = new Vector3(20.0f, 20.0f, 20.0f);
                break;
            case "Slap":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/SlapEffect");
                scale = new Vector3(20.0f, 20.0f, 20.0f);
                break;
            case "Present":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/PresentEffect");
                scale = new Vector3(15.0f, 15.0f, 15.0f);
                break;
            case "Deal":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/RageEffect");
                scale = new Vector3(8.0f, 8.0f, 8.0f);
                break;
            case "Bite":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/BiteEffect");
                scale = new Vector3(15.0f, 15.0f, 15.0f);
                break;
            case "Revenge":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/RevengeEffect");
                scale = new Vector3(15.0f, 15.0f, 15.0f);
                break;
            case "Fireball":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/FireballEffect");
                scale = new Vector3(15.0f, 15.0f, 15.0f);
                break;
            case "IceRain":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/IceRainEffect");
                scale = new Vector3(8.0f, 8.0f, 8.0f);
                break;
            case "Hammer":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/HammerEffect");
                scale = new Vector3(10.0f, 10.0f, 10.0f);
                break;
            // Heal and HealingHalo give the largest scale, 30, both with HealEffect.
            case "Heal":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/HealEffect");
                scale = new Vector3(30.0f, 30.0f, 30.0f);
                break;
            case "Vaccine":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/VaccineEffect");
                scale = new Vector3(8.0f, 8.0f, 8.0f);
                break;
            case "Virus":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/VirusEffect");
                scale = new Vector3(8.0f, 8.0f, 8.0f);
                break;
            case "HealingHalo":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/HealEffect");
                scale = new Vector3(30.0f, 30.0f, 30.0f);
                break;
            case "DoubleStab":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/DoubleStabEffect");
                scale = new Vector3(10.0f, 10.0f, 10.0f);
                break;
            // Evade, Smoke and Vanish all give SmokeEffect at 15.
            case "Evade":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/SmokeEffect");
                scale = new Vector3(15.0f, 15.0f, 15.0f);
                break;
            case "Explosion":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/ExplosionEffect");
                scale = new Vector3(15.0f, 15.0f, 15.0f);
                break;
            case "Smoke":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/SmokeEffect");
                scale = new Vector3(15.0f, 15.0f, 15.0f);
                break;
            // Succion, BloodExplosion and VampiricFang all give BloodExplosionEffect at 8.
            case "Succion":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/BloodExplosionEffect");
                scale = new Vector3(8.0f, 8.0f, 8.0f);
                break;
            case "BloodExplosion":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/BloodExplosionEffect");
                scale = new Vector3(8.0f, 8.0f, 8.0f);
                break;
            // DoubleHit, BoneHit and DoubleBone all give DoubleHitEffect at 8.
            case "DoubleHit":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/DoubleHitEffect");
                scale = new Vector3(8.0f, 8.0f, 8.0f);
                break;
            case "Vanish":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/SmokeEffect");
                scale = new Vector3(15.0f, 15.0f, 15.0f);
                break;
            case "Shield":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/ShieldEffect");
                scale = new Vector3(15.0f, 15.0f, 15.0f);
                break;
            case "BowShot":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/BowShotEffect");
                scale = new Vector3(8.0f, 8.0f, 8.0f);
                break;
            case "VampiricFang":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/BloodExplosionEffect");
                scale = new Vector3(8.0f, 8.0f, 8.0f);
                break;
            case "Paw":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/PawEffect");
                scale = new Vector3(10.0f, 10.0f, 10.0f);
                break;
            
            case "StormBones":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/StormBonesEffect");
                scale = new Vector3(10.0f, 10.0f, 10.0f);
                break;
            // Scale 4 is the smallest used; Bzzz, BonesWave, DarkProphety, CursedTreasure and
            // Fraud use it.
            case "Bzzz":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/BzzzEffect");
                scale = new Vector3(4.0f, 4.0f, 4.0f);
                break;
            // DarkCare, DirtyHeal and WordOfDeliverance all give DarkCareEffect at 8.
            case "DarkCare":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/DarkCareEffect");
                scale = new Vector3(8.0f, 8.0f, 8.0f);
                break;
            // Same prefab and scale as Axe.
            case "Dive":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/AxeEffect");
                scale = new Vector3(8.0f, 8.0f, 8.0f);
                break;
            case "DeathBite":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/DeathBiteEffect");
                scale = new Vector3(10.0f, 10.0f, 10.0f);
                break;
            case "CommonBite":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/CommonBiteEffect");
                scale = new Vector3(10.0f, 10.0f, 10.0f);
                break;
            case "DirtyHeal":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/DarkCareEffect");
                scale = new Vector3(8.0f, 8.0f, 8.0f);
                break;
            case "BoneHit":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/DoubleHitEffect");
                scale = new Vector3(8.0f, 8.0f, 8.0f);
                break;
            // Same prefab and scale as Bite.
            case "Fang":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/BiteEffect");
                scale = new Vector3(15.0f, 15.0f, 15.0f);
                break;
            case "OneShot":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/OneShotEffect");
                scale = new Vector3(10.0f, 10.0f, 10.0f);
                break;
            case "Venimous":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/VenimousEffect");
                scale = new Vector3(8.0f, 8.0f, 8.0f);
                break;
            case "BonesWave":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/BonesWaveEffect");
                scale = new Vector3(4.0f, 4.0f, 4.0f);
                break;
            case "DoubleBone":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/DoubleHitEffect");
                scale = new Vector3(8.0f, 8.0f, 8.0f);
                break;
            // Gives exactly what the default branch gives.
            case "WordOfPain":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/RedEffect");
                scale = new Vector3(8.0f, 8.0f, 8.0f);
                break;
            case "WordOfDeliverance":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/DarkCareEffect");
                scale = new Vector3(8.0f, 8.0f, 8.0f);
                break;
            case "DarkProphety":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/DarkProphetyEffect");
                scale = new Vector3(4.0f, 4.0f, 4.0f);
                break;
            case "DoomedCoin":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/DoomedCoinEffect");
                scale = new Vector3(10.0f, 10.0f, 10.0f);
                break;
            case "CursedTreasure":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/CursedTreasureEffect");
                scale = new Vector3(4.0f, 4.0f, 4.0f);
                break;
            case "Fraud":
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/FraudEffect");
                scale = new Vector3(4.0f, 4.0f, 4.0f);
                break;
            // Fallback for any other name: RedEffect at 8, so an unmatched skill name still shows
            // an effect.
            default:
                _effect = Resources.Load<AnimatedEffect>("Prefabs/Effects/RedEffect");
                scale = new Vector3(8.0f, 8.0f, 8.0f);
                break;
        }
        
        // Relies on the _effect and _canvas just set above; both are shared statics, so they must
        // be assigned before this call.
        CreateAnimEffect(scale, location);
    }
}
