/*
 * Cycles Time.timeScale through 0.75, 1 and 2 on each click of the speed button and puts a
 * matching sprite on the SpeedButton object. ResetSpeedButton goes back to normal speed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Speed : MonoBehaviour
{
    private int _case;

    // Start is called before the first frame update
    void Start()
    {
        // Starting at 1 matches the normal timescale, so the first click goes to 2, double speed.
        _case = 1;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnSpeedClicked()
    {
        // Wraps 2 back to 0, so the clicks go 1 → 2 → 0 → 1.
        if (_case >= 2) _case = 0;
        else _case++;

        switch (_case)
        {
            case 0:
                Time.timeScale = 0.75f;
                GameObject.Find("SpeedButton").GetComponent<Image>().sprite = Resources.Load<Sprite>("Artwork/OptionsButtons/Button_Play01");
                break;

            case 1:
                Time.timeScale = 1;
                GameObject.Find("SpeedButton").GetComponent<Image>().sprite = Resources.Load<Sprite>("Artwork/OptionsButtons/Button_Play02");
                break;

            case 2:
                Time.timeScale = 2;
                GameObject.Find("SpeedButton").GetComponent<Image>().sprite = Resources.Load<Sprite>("Artwork/OptionsButtons/Button_Play03");
                break;

            default:
                break;
        }
    }

    public void ResetSpeedButton()
    {
        _case = 1;
        Time.timeScale = 1;
        GameObject.Find("SpeedButton").GetComponent<Image>().sprite = Resources.Load<Sprite>("Artwork/OptionsButtons/Button_Play02");
    }

}
