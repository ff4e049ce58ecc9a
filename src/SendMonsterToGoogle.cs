/*
 * Collects six text inputs and posts them as a form submission to BASE_URL after charging 10000
 * gold. Send reads the fields and starts the Post coroutine, which sends the form and waits for
 * it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SendMonsterToGoogle: MonoBehaviour
{
    /// <summary>
    /// Serialized, so a value set in the inspector replaces this default.
    /// </summary>
    [SerializeField] 
    private string BASE_URL = "https://docs.google.com/forms/d/e/YOUR_FORM_ID/formResponse";

    public GameObject Alias;
    public GameObject Name;
    public GameObject Spell_1;
    public GameObject Desc_1;
    public GameObject Spell_2;
    public GameObject Desc_2;
    private string _alias;
    private string _name;
    private string _spell_1;
    private string _desc_1;
    private string _spell_2;
    private string _desc_2;

    private IEnumerator Post(string alias, string name, string spell_1, string desc_1, string spell_2, string desc_2)
    {
        WWWForm form = new WWWForm();
        // Each key names a field on the receiving form, so each input must stay paired with its
        // key.
        form.AddField("entry.1683929472", alias);
        form.AddField("entry.415176566", name);
        form.AddField("entry.1482922620", spell_1);
        form.AddField("entry.1532445440", desc_1);
        form.AddField("entry.805546838", spell_2);
        form.AddField("entry.66208820", desc_2);
        
        var rawData = form.data;
        var www = new WWW(BASE_URL, rawData);
        
        // Yields until the request finishes; nothing reads the response or its error afterwards.
        yield return www;
    }

    /// <summary>
    /// Gold is taken and saved before the post starts, so the cost is kept even if sending fails;
    /// with less than the price nothing is sent.
    /// </summary>
    public void Send()
    {
        if (Data.Golds < 10000)
        {
            return;
        }
        Data.Golds -= 10000;
        SaveLoad.Save();
        
        // The texts are read after the gold is taken, so empty inputs are still charged and sent.
        _alias = Alias.GetComponent<InputField>().text;
        _name = Name.GetComponent<InputField>().text;
        _spell_1 = Spell_1.GetComponent<InputField>().text;
        _desc_1 = Desc_1.GetComponent<InputField>().text;
        _spell_2 = Spell_2.GetComponent<InputField>().text;
        _desc_2 = Desc_2.GetComponent<InputField>().text;
        StartCoroutine(Post(_alias, _name, _spell_1, _desc_1, _spell_2, _desc_2));
    }
}
