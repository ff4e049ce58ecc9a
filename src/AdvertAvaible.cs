using UnityEngine;
using UnityEngine.UI;

public class AdvertAvaible : MonoBehaviour
{
    /// <summary>
    /// Only objects with AdsButton set react; others are left as they are.
    /// </summary>
    public bool AdsButton;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (AdsButton)
        {
            // White and clickable while Data.Ads is true, red and disabled otherwise.
            if (Data.Ads)
            {
                GetComponent<Image>().color = Color.white;
                GetComponent<Button>().interactable = true;
            }
            else
            {
                GetComponent<Image>().color = Color.red;
                GetComponent<Button>().interactable = false;
            }
        }
    }
}
