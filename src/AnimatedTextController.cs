/*
 * Spawns animated popup texts under the Canvas/GameWindow/AnimTexts object. Initialize finds that
 * parent and loads six prefabs from Resources into static fields. Each Create method clones one
 * prefab, parents it to that object, moves it to the given transform's world position and sets its
 * text. Initialize must run before any Create call, since the static fields start null.
 */
using UnityEngine;

public class AnimatedTextController : MonoBehaviour {

    private static GameObject _canvas;

    private static AnimatedText _floatingText;
    private static AnimatedText _circleText;
    private static AnimatedText _slideText;
    private static AnimatedText _healText;
    private static AnimatedText _boostText;
    private static AnimatedText _downText;

    public static void Initialize()
    {
        // The parent is looked up again on every call, so a new scene's object replaces the old
        // one, while each prefab is loaded only while its field is empty.
        _canvas = GameObject.Find("Canvas/GameWindow/AnimTexts");

        // Unity's bool test treats a missing or destroyed object as false, so a prefab that failed
        // to load is tried again on the next Initialize.
        if (!_floatingText)
            _floatingText = Resources.Load<AnimatedText>("Prefabs/AnimatedTexts/FloatingTextParent");
        
        if (!_circleText)
            _circleText = Resources.Load<AnimatedText>("Prefabs/AnimatedTexts/CircleTextParent");
        
        if (!_slideText)
            _slideText = Resources.Load<AnimatedText>("Prefabs/AnimatedTexts/SlideTextParent");
        
        if (!_healText)
            _healText = Resources.Load<AnimatedText>("Prefabs/AnimatedTexts/HealTextParent");

        if (!_boostText)
            _boostText = Resources.Load<AnimatedText>("Prefabs/AnimatedTexts/BoostTextParent");

        if (!_downText)
            _downText = Resources.Load<AnimatedText>("Prefabs/AnimatedTexts/DownTextParent");
    }

    public static void CreateFloatingText(string text, Transform location)
    {
        AnimatedText floatingText = Instantiate(_floatingText);
        // With worldPositionStays false, the clone keeps its prefab layout relative to the new
        // parent, and the next line then sets its world position.
        floatingText.transform.SetParent(_canvas.transform, false);
        floatingText.transform.position = location.position;
        floatingText.SetText(text);
    }

    public static void CreateCircleText(string text, Transform location)
    {
        AnimatedText circleText = Instantiate(_circleText);
        circleText.transform.SetParent(_canvas.transform, false);
        circleText.transform.position = location.position;
        circleText.SetText(text);
    }

    public static void CreateSlideText(string text, Transform location)
    {
        AnimatedText slideText = Instantiate(_slideText);
        slideText.transform.SetParent(_canvas.transform, false);
        slideText.transform.position = location.position;
        slideText.SetText(text);
    }

    public static void CreateHealText(string text, Transform location)
    {
        AnimatedText healText = Instantiate(_healText);
        healText.transform.SetParent(_canvas.transform, false);
        healText.transform.position = location.position;
        healText.SetText(text);
    }

    public static void CreateBoostText(string text, Transform location)
    {
        AnimatedText boostText = Instantiate(_boostText);
        boostText.transform.SetParent(_canvas.transform, false);
        boostText.transform.position = location.position;
        boostText.SetText(text);
    }

    public static void CreateDownText(string text, Transform location)
    {
        AnimatedText downText = Instantiate(_downText);
        downText.transform.SetParent(_canvas.transform, false);
        downText.transform.position = location.position;
        downText.SetText(text);
    }
}
