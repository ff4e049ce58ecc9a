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

    // Chooses the hero who acts this turn; the card looks used until the turn resets. A dead
    // hero's click plays the turn without a spell.
    public void OnActionClicked()
    {
        Data.INDEXATTACK = transform.GetSiblingIndex();
        Data.AnyActionClicked = true;
        GetComponent<Image>().color = Color.gray;
    }

    public void ResetActionButton()
    {
        name = _defaultName;
        GetComponent<Image>().color = Color.white;
    }

    // BattleWindow.ResetTurn keeps buttons named YOU_DIED as they are.
    public void OnActionClickedDeath()
    {
        name = "YOU_DIED";
        GetComponent<Image>().color = Color.black;
    }
}
