/*
 * A popup text that destroys its own GameObject when the first clip on layer 0 of its Animator
 * ends, and lets callers set the shown string.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimatedText : MonoBehaviour {

    public Animator Animator;

    private Text _text;

    private void OnEnable()
    {
        AnimatorClipInfo[] clipInfo = Animator.GetCurrentAnimatorClipInfo(0);
        Destroy(gameObject, clipInfo[0].clip.length);

        _text = Animator.GetComponent<Text>();
    }

    public void SetText(string text)
    {
        _text.text = text;
    }

}
