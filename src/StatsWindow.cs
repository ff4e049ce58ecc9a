/*
 * Copies each Data.Team member onto the card in Cards at the same index, finding each widget by
 * its child name under the card. The trap and treasure windows call it every frame once their
 * action is made, and that repeated calling is what moves the health bar toward its target.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsWindow : GenericWindow
{
    public Transform[] Cards;

    public void UpdateStats()
    {
        // Data.Team must have at least Cards.Length members, and each member at least two spells,
        // or the indexing below throws.
        for (var i = 0; i < Cards.Length; i++)
        {
            Cards[i].GetComponent<Image>().sprite = Data.Team[i].enhancedSprite;
            // The "N00" format prints the integer with group separators and no decimals, so 1234
            // shows as 1,234 under an English culture.
            Cards[i].transform.Find("Card Level").GetComponent<Text>().text = Data.Team[i].level.ToString("N00");
            // The level colour depends on the distance from Data.Level. With Data.Level 10, level
            // 7 is red, 13 is grey, and 8 through 12 are green.
            if (Data.Team[i].level < Data.Level - 2)
                Cards[i].transform.Find("Card Level").GetComponent<Text>().color =
                    new Color32(212, 93, 93, 255);
            else if (Data.Team[i].level > Data.Level + 2)
                Cards[i].transform.Find("Card Level").GetComponent<Text>().color =
                    new Color32(192, 192, 192, 255);
            else
                Cards[i].transform.Find("Card Level").GetComponent<Text>().color =
                    new Color32(93, 212, 93, 255);
            Cards[i].transform.Find("Card Attack").GetComponent<Text>().text = Data.Team[i].attack.ToString("N00");
            // Each call moves the slider Time.deltaTime * 2 of the way toward health / maxHealth,
            // and the float cast avoids integer division. Going from 1.0 toward 0.5 with a 0.02 s
            // frame gives 0.98.
            Cards[i].transform.Find("Health Bar").GetComponent<Slider>().value = Mathf.Lerp(
                Cards[i].transform.Find("Health Bar").GetComponent<Slider>().value,
                (float)Data.Team[i].health / Data.Team[i].maxHealth, Time.deltaTime * 2);
            Cards[i].transform.Find("Card HP").GetComponent<Text>().text = Data.Team[i].health.ToString("N00") + "/" +
                                                                           Data.Team[i].maxHealth.ToString("N00");
            Cards[i].transform.Find("Card Title").GetComponent<Text>().text = Data.Team[i].name;
            // A null sprite leaves the card's current image in place.
            if (Data.Team[i].sprite != null)
                Cards[i].transform.Find("Image").GetComponent<Image>().sprite = Data.Team[i].sprite;
            Cards[i].transform.Find("Card Title").GetComponent<Text>().color = Data.Team[i].color;
            // Wraps each spell name in a rich-text colour tag that holds the member's colour as
            // eight RGBA hex digits.
            var c0 = "<color=#" + ColorUtility.ToHtmlStringRGBA(Data.Team[i].color) + ">" +
                     Data.Team[i].spells[0].name.ToUpper() + "</color>";
            var c1 = "<color=#" + ColorUtility.ToHtmlStringRGBA(Data.Team[i].color) + ">" +
                     Data.Team[i].spells[1].name.ToUpper() + "</color>";
            Cards[i].transform.Find("Card Description").GetComponent<Text>().text = c0 + "\n" +
                                                                                    Data.Team[i].spells[0].description +
                                                                                    "\n\n" + c1 + "\n" +
                                                                                    Data.Team[i].spells[1]
                                                                                        .description;
            // Gives the member a reference to the first child object of its card.
            Data.Team[i].g0 = Cards[i].GetChild(0).gameObject;
            Cards[i].GetComponent<Image>().color = Data.Team[i].alive ? Color.white : Color.gray;

            // Show damage and heal over time auras
            Cards[i].transform.Find("DoT").gameObject.SetActive(Data.Team[i].dot);
            Cards[i].transform.Find("HoT").gameObject.SetActive(Data.Team[i].hot);
        }
    }
}
