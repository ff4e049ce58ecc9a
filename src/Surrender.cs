using UnityEngine;
using UnityEngine.UI;

public class Surrender : MonoBehaviour
{
    public GameObject BattleWindow;
    public GameObject SurrenderCoil;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Surrender is usable only while the battle window is active.
        GetComponent<Button>().interactable = BattleWindow.activeSelf;
    }

    public void OpenCoil()
    {
        SurrenderCoil.SetActive(true);
    }

    public void CloseCoil()
    {
        SurrenderCoil.SetActive(false);
    }

    public void OnSurrenderClicked()
    {
        // Closes the confirmation coil, then deals 9999 damage to each team actor.
        SurrenderCoil.SetActive(false);
        Data.Surrender = true;
        foreach (Actor a in Data.Team) 
        {
            a.DecreaseHealth(9999);
        }
    }
}
