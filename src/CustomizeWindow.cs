/*
 * Lets the player pick a skin and a card background for each of thirteen classes and previews the
 * chosen class as a card. Open reloads saved data and locks backgrounds that are not unlocked. A
 * class button calls ChangeCardTemplate, which keeps the class in _currentClassSelected so that
 * later skin and background clicks store their choice for that class. Back saves, then Update
 * plays a one-second transition before the start window opens.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CustomizeWindow : GenericWindow
{
    private Actor[] _playerTemplates;
    [SerializeField] private Button[] Skins, Backgrounds;
    [SerializeField] private Text CardName;
    [SerializeField] private Image CardSkin;
    [SerializeField] private Text CardDescription;
    [SerializeField] private Image CardBackground;
    [SerializeField] private Text CardLevel;
    private int _currentClassSelected;
    private float _time;
    private bool _onBack;

    public override void Open()
    {
        _time = 0;
        _onBack = false;
        Data.DeployedGold = false;

        // Templates are read on each Open, and their order must match the indices 0 to 12 that the
        // class buttons pass in.
        _playerTemplates = GameObject.Find("Canvas").GetComponent<Templates>().playerTemplate;

        // Load runs before the unlock loop so that the buttons show the saved unlock flags.
        // UnlockBackgrounds needs at least as many entries as Backgrounds.
        SaveLoad.Load();
        for (int i = 0; i < Backgrounds.Length; i++)
        {
            Backgrounds[i].interactable = Data.UnlockBackgrounds[i];
            Backgrounds[i].GetComponent<Image>().color = Data.UnlockBackgrounds[i] ? Color.white : Color.black;
        }

        if (!Data.TutorialIndex[8] && !Data.TutorialPassed[3]) Data.TutorialIndex[8] = true;

        base.Open();
    }

    private void Update()
    {
        CustomizeWindowTransitions(_onBack);
    }

    public void Back()
    {
        SaveLoad.Save();
        _onBack = true;
    }

    private void CustomizeWindowTransitions(bool back)
    {
        if (back)
        {
            // _time counts seconds since Back was pressed. For the first second the screen
            // transitions out, and after that every frame asks for the start window.
            _time += Time.deltaTime;
            if (_time < 1) GameFcts.Transition(false);
            else OnNextWindow((int)Windows.StartWindow - 1);
        }
        else GameFcts.Transition(true);
    }

    private void ChangeCardTemplate(int index)
    {
        _currentClassSelected = index;

        CardSkin.sprite = Data.SkinClass[index][Data.SelectedSkin[index]];

        CardName.text = _playerTemplates[index].name;
        CardName.color = _playerTemplates[index].color;

        CardLevel.text = _playerTemplates[index].level.ToString();

        CardBackground.sprite = Data.SkinBackground[Data.SelectedBackground[index]];

        string spell1 = $"<color=#{ ColorUtility.ToHtmlStringRGBA(_playerTemplates[index].color) }>{ _playerTemplates[index].spells[0].name.ToUpper() }</color>";
        string spell2 = $"<color=#{ ColorUtility.ToHtmlStringRGBA(_playerTemplates[index].color) }>{ _playerTemplates[index].spells[1].name.ToUpper() }</color>";

        CardDescription.text =
            spell1 + "\n" + _playerTemplates[index].spells[0].description + "\n\n" +
            spell2 + "\n" + _playerTemplates[index].spells[1].description;

        // Skin button i is locked and drawn black unless UnlockClass grants skin i of this class,
        // so neither this class's unlock row nor its SkinClass row may be shorter than Skins.
        for (int i = 0; i < Skins.Length; i++)
        {
            Skins[i].interactable = Data.UnlockClass[_currentClassSelected][i];
            Skins[i].GetComponent<Image>().color = Data.UnlockClass[_currentClassSelected][i] ? Color.white : Color.black;
            Skins[i].GetComponent<Image>().sprite = Data.SkinClass[index][i];
        }
    }

    public void OnBabarianClicked() { ChangeCardTemplate(0); }
    public void OnBardClicked() { ChangeCardTemplate(1); }
    public void OnBuffoonClicked() { ChangeCardTemplate(2); }
    public void OnCrookClicked() { ChangeCardTemplate(3); }
    public void OnDogClicked() { ChangeCardTemplate(4); }
    public void OnMageClicked() { ChangeCardTemplate(5); }
    public void OnPaladinClicked() { ChangeCardTemplate(6); }
    public void OnPlagueClicked() { ChangeCardTemplate(7); }
    public void OnPriestClicked() { ChangeCardTemplate(8); }
    public void OnRogueClicked() { ChangeCardTemplate(9); }
    public void OnSaboteurClicked() { ChangeCardTemplate(10); }
    public void OnVampireClicked() { ChangeCardTemplate(11); }
    public void OnWarriorClicked() { ChangeCardTemplate(12); }

    public void OnSkinClicked()
    {
        CardSkin.sprite = EventSystem.current.currentSelectedGameObject.GetComponent<Image>().sprite;
        // The button's position among its siblings is stored as the skin index, so skin buttons
        // must stay in SkinClass order. Until a class is clicked, _currentClassSelected is 0 and
        // the choice goes to the first class.
        Data.SelectedSkin[_currentClassSelected] = EventSystem.current.currentSelectedGameObject.transform.GetSiblingIndex();
    }

    public void OnBackgroundClicked()
    {
        CardBackground.sprite = EventSystem.current.currentSelectedGameObject.GetComponent<Image>().sprite;
        // The same sibling-index rule applies here, with the index pointing into SkinBackground.
        Data.SelectedBackground[_currentClassSelected] = EventSystem.current.currentSelectedGameObject.transform.GetSiblingIndex();
    }
}
