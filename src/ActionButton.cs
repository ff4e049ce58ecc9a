using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A hero's action button in the battle; its sibling index is the hero's slot in Data.Team.
/// </summary>
public class ActionButton : MonoBehaviour
{
    private string _defaultName;

    private void Awake()
    {
        _defaultName = name;
    }

    // Chooses the hero who acts this turn; the card stays used until the turn resets.
    public void OnActionClicked()
    {
        Data.INDEXATTACK = transform.GetSiblingIndex();
        Data.AnyActionClicked = true;
        GetComponent<Image>().color = Color.gray;
        GetComponent<Button>().enabled = false;
    }

    public void ResetActionButton()
    {
        name = _defaultName;
        GetComponent<Image>().color = Color.white;
        GetComponent<Button>().enabled = true;
    }

    // BattleWindow.ResetTurn keeps buttons named YOU_DIED as they are.
    public void OnActionClickedDeath()
    {
        name = "YOU_DIED";
        GetComponent<Image>().color = Color.black;
        GetComponent<Button>().enabled = false;
    }
}
