/*
 * Hand button that toggles its entry in Data.HandClicked on click, with a sound, and eases its
 * scale toward 1.5 while that entry is set.
 */
using UnityEngine;

public class EventButton : MonoBehaviour
{
    private Vector3 _originalScale;
    private Vector3 _targetScale;
    
    private void Start()
    {
        _originalScale = new Vector3(1.0f, 1.0f, 1.0f);
        _targetScale = new Vector3(1.5f, 1.5f, 1.0f);
    }

    private void Update()
    {
        var isClicked = Data.HandClicked[transform.GetSiblingIndex()];
        
        // GetComponentInChildren checks this object first, so a UI button scales its own
        // RectTransform; z stays 1 in both targets.
        GetComponentInChildren<RectTransform>().localScale = Vector3.Lerp(GetComponentInChildren<RectTransform>().localScale, isClicked ? _targetScale : _originalScale, Time.deltaTime * 8.0f);
    }

    public void OnEventClicked()
    {
        // The sound is chosen from the state before the toggle and muted while Data.Swaping,
        // though the toggle itself still happens.
        if (Data.HandClicked[transform.GetSiblingIndex()] && !Data.Swaping)
            FindObjectOfType<AudioManager>().Play("Event_Slide");
        if (!Data.HandClicked[transform.GetSiblingIndex()] && !Data.Swaping)
            FindObjectOfType<AudioManager>().Play("Event_Choice");
        
        Data.HandClicked[transform.GetSiblingIndex()] = !Data.HandClicked[transform.GetSiblingIndex()];
    }
}
