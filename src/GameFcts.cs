/*
 * Static helpers shared by battle scripts: boolean checks over actor arrays, turning the three
 * hand cards on or off, and stepping the screen transition.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class GameFcts
{
    /// <summary>
    /// True on an empty sequence, since All finds nothing to reject.
    /// </summary>
    public static bool AreAllTrue(System.Collections.Generic.IEnumerable<bool> array) => array.All( t => t );

    public static void CheckBoolArray(Actor[] targets, out bool[] boolArray)
    {
        boolArray = new bool[targets.Length];

        var i = 0;
        // Each entry is true for a dead actor, in the same order as targets.
        foreach (var t in targets) { boolArray[i] = !t.alive; ++i; }
    }

    public static void CardInteraction(bool enable)
    {
        GameObject.Find("Card_0").GetComponent<Button>().enabled = enable;
        GameObject.Find("Card_1").GetComponent<Button>().enabled = enable;
        GameObject.Find("Card_2").GetComponent<Button>().enabled = enable;

        // Clearing cardClicked makes each Card's Update lower it and reset its ClickedCard entry
        // over the following frames.
        if (!enable)
        {
            GameObject.Find("Card_0").GetComponent<Card>().cardClicked = false;
            GameObject.Find("Card_1").GetComponent<Card>().cardClicked = false;
            GameObject.Find("Card_2").GetComponent<Card>().cardClicked = false;
        }
    }
    
    /// <summary>
    /// Must be called every frame: on lowers CutoffValue toward 0 and off raises it toward 1, a
    /// full sweep taking about 0.67 s at 1.5 per second.
    /// </summary>
    public static void Transition(bool on)
    {
        if (on)
        {
            if (Data.CutoffValue > 0.0f)
                Data.CutoffValue -= Time.deltaTime * 1.5f;
        }
        else
        {
            if (Data.CutoffValue < 1.0f)
                Data.CutoffValue += Time.deltaTime * 1.5f;
        }
        
        Camera.main.GetComponent<SimpleBlit>().TransitionMaterial.SetFloat("_Cutoff", Data.CutoffValue);

        // OverCoil is shown only while the transition is partway, strictly between 0 and 1.
        GameObject.Find("Canvas").transform.Find("OverCoil").gameObject.SetActive(Data.CutoffValue < 1.0f && Data.CutoffValue > 0.0f);
    }
}
