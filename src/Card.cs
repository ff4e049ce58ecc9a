/*
 * Hand card that slides toward a raised spot while clicked and copies its clicked state into
 * Data.ClickedCard each frame.
 */
using UnityEngine;

public class Card : MonoBehaviour
{
    private Vector2 basePosition;
    private Vector2 centerPosition;

    public bool cardClicked;

    private void Start()
    {
        basePosition = GetComponent<RectTransform>().anchoredPosition;
        centerPosition = new Vector3(basePosition.x, 60.0f);
    }

    private void Update()
    {
        var goName = transform.name;
        // Drops the first five characters of the name, so "Card_2" gives index 2; ClickedCard only
        // accepts 0 to 2.
        goName = goName.Substring(5, goName.Length - 5);
        Data.ClickedCard[int.Parse(goName)] = cardClicked;

        GetComponent<RectTransform>().anchoredPosition3D = Vector3.Lerp(GetComponent<RectTransform>().anchoredPosition3D, cardClicked ? centerPosition : basePosition, 10.0f * Time.deltaTime);
    }

    public void OnClickedCard() 
    {
        cardClicked = !cardClicked;
        FindObjectOfType<AudioManager>().Play(cardClicked ? "Card_On" : "Card_Off");
    }
}
