/*
 * Shows a short message that closes itself after closeDelay seconds. Open starts the countdown,
 * and Update keeps Data.MessageDisplayed true until it ends.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Message window is displayed reaches some progress in the game with specific text.
/// </summary>
public class MessageWindow : GenericWindow
{
    public float closeDelay = 2f;
    public Color color = Color.white;

    Text _textInstance;

    float _delay = 0;

    bool _closing;

    public string text
    {
        set
        {
            // Color is reapplied on every set, so a changed color takes effect with the next
            // message.
            _textInstance.text = value;
            _textInstance.color = color;
        }
    }

    protected override void Awake()
    {
        // The Text child is cached here so text can be set right after the window manager opens
        // this window.
        _textInstance = GetComponentInChildren<Text>();
        base.Awake();
    }

    public override void Open()
    {
        base.Open();

        _closing = true;
        _delay = 0;
        Data.MessageDisplayed = true;
    }

    void Update()
    {
        if (_closing)
        {
            _delay += Time.deltaTime;
            if (_delay >= closeDelay)
            {
                Close();
                _closing = false;
            }
        }
        Data.MessageDisplayed = _closing;

    }
}
