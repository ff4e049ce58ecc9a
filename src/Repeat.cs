/*
 * Shows a repeat button that slides to x = 0 and turns green and clickable only while the battle
 * window is open, no battle turn is running, no action has been clicked and Data.PlayersAlive is
 * not zero. Otherwise it slides back to its starting position, turns red and is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class Repeat : MonoBehaviour
{
    public GameObject BattleWindow;

    private Vector2 basePosition;
    private Vector2 deployedPosition;
    private bool deployed;

    void Start()
    {
        basePosition = gameObject.GetComponent<RectTransform>().anchoredPosition;
        deployedPosition = new Vector3(0, basePosition.y);
    }

    void Update()
    {
        if (BattleWindow.activeSelf && !Data.OnBattleTurn && !Data.AnyActionClicked && Data.PlayersAlive != 0)
        {
            deployed = true;
            GetComponent<Button>().interactable = true;
            GetComponent<Image>().color = new Color32(93, 212, 93, 255);
        }
        else
        {
            deployed = false;
            GetComponent<Button>().interactable = false;
            GetComponent<Image>().color = new Color32(212, 93, 93, 255);
        }

        gameObject.GetComponent<RectTransform>().anchoredPosition3D = Vector3.Lerp(gameObject.GetComponent<RectTransform>().anchoredPosition3D, (deployed) ? deployedPosition : basePosition, 10.0f * Time.deltaTime);
    }
}
