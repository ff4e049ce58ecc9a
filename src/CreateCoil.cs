using UnityEngine;
using UnityEngine.UI;

public class CreateCoil : MonoBehaviour
{
    public RectTransform LayoutToMove;
    public Slider Slider;

    // Update is called once per frame
    void Update()
    {
        // Maps slider value v to y = 100v - 30; e.g. 0.5 gives 20.
        LayoutToMove.anchoredPosition3D = new Vector3(0, Slider.value * 100 - 30, 0);
    }
}
