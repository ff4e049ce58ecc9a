/*
 * Slides an in-game button panel each frame between its starting anchored position and y = 0.
 * OnDeployClicked toggles the panel and plays a sound, and the OpenClose button's sprite is
 * switched to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class IGButtons : MonoBehaviour
{
    private Vector2 basePosition;
    private Vector2 centerPosition;
    private bool deployed;

    // Start is called before the first frame update
    void Start()
    {
        basePosition = gameObject.GetComponent<RectTransform>().anchoredPosition;
        centerPosition = new Vector3(basePosition.x, 0);
    }

    // Update is called once per frame
    void Update()
    {
        // With a factor of 10 × deltaTime at 60 fps, about a sixth of the remaining gap is closed
        // each frame, which gives an eased slide.
        gameObject.GetComponent<RectTransform>().anchoredPosition3D = Vector3.Lerp(gameObject.GetComponent<RectTransform>().anchoredPosition3D, (deployed) ? centerPosition : basePosition, 10.0f * Time.deltaTime);
        GameObject.Find("OpenClose").GetComponent<Image>().sprite = Resources.Load<Sprite>((deployed) ? "Artwork/OptionsButtons/Button_Up" : "Artwork/OptionsButtons/Button_Down");
    }

    public void OnDeployClicked()
    {
        // Marks tutorial step 6 on a deploy click, unless that step is already set or the battle
        // tutorial is passed.
        if (!Data.TutorialIndex[6] && !Data.TutorialPassed[(int)Tutorial.BattleTutorial])
        {
            Data.TutorialIndex[6] = true;
        }
        deployed = !deployed;
        FindObjectOfType<AudioManager>().Play((deployed) ? "Menu_Enter" : "Menu_Return");
    }
}
