using UnityEngine;
using UnityEngine.UI;

public class TutorialText : MonoBehaviour
{
    /// <summary>
    /// Shows the gold count, like Golds.
    /// </summary>
    public Text goldText;

    private Vector2 basePosition;
    private Vector2 centerPosition;

    // Start is called before the first frame update
    void Start()
    {
        basePosition = gameObject.GetComponent<RectTransform>().anchoredPosition;
        centerPosition = new Vector3(basePosition.x, 0);
    }

    // Update is called once per frame
    void Update()
    {
        goldText.text = Data.Golds + " G";
        // Same easing as the gold panel, factor 5 * deltaTime.
        gameObject.GetComponent<RectTransform>().anchoredPosition3D = Vector3.Lerp(gameObject.GetComponent<RectTransform>().anchoredPosition3D, (Data.DeployedGold) ? centerPosition : basePosition, 5.0f * Time.deltaTime);
    }
}
