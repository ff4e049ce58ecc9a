using UnityEngine;
using UnityEngine.UI;

public class Golds : MonoBehaviour
{
    public Text goldText;

    private Vector2 basePosition;
    private Vector2 centerPosition;

    // Start is called before the first frame update
    void Start()
    {
        basePosition = gameObject.GetComponent<RectTransform>().anchoredPosition;
        // Keeps x and sets y to zero, so the deployed position sits on the anchor.
        centerPosition = new Vector3(basePosition.x, 0);
    }

    // Update is called once per frame
    void Update()
    {
        goldText.text = Data.Golds + " G";
        // Moves a 5 * deltaTime fraction of the remaining distance each frame, easing in without
        // landing exactly.
        gameObject.GetComponent<RectTransform>().anchoredPosition3D = Vector3.Lerp(gameObject.GetComponent<RectTransform>().anchoredPosition3D, (Data.DeployedGold) ? centerPosition : basePosition, 5.0f * Time.deltaTime);
    }
}
