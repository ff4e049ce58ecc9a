/*
 * Enables its Image while any entry of Data.ClickedCard is true and disables it otherwise,
 * rechecked every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Coil : MonoBehaviour
{
    private void Update()
    {
        Image image = GetComponent<Image>();
        foreach (var clicked in Data.ClickedCard)
        {
            if (clicked)
            {
                image.enabled = true;
                return;
            }

            image.enabled = false;
        }
    }
}
