/*
 * Collects up to maxCharacters characters from key-press buttons and redraws the field each frame.
 * While there is room, an underscore cursor toggles every half second. Accept and cancel move to
 * the next or previous window.
 */
using UnityEngine.UI;

public class KeyboardWindow : GenericWindow
{	
	public int maxCharacters = 7;
	private string _text = string.Empty;
    public Text inputField;    

    private float _delay;
    private const float curserDelay = 0.5f;
    private bool _blink;

    void Update()
    {
        var text = _text;
        if(_text.Length < maxCharacters)
        {
            text += "_";
            // When _blink is true the underscore just added is removed again, which makes the
            // cursor flash. At the limit no cursor is drawn at all.
            if(_blink)
            {
                text = text.Remove(text.Length - 1);
            }
        }

        inputField.text = text;

        _delay += UnityEngine.Time.deltaTime;
        if(_delay > curserDelay)
        {
            _delay = 0;
            _blink = !_blink;
        }
    }

	public void OnKeyPress(string key)
	{
		if (_text.Length < maxCharacters)
		{
			_text += key;
		}
	}

	public void OnDelete()
	{
        if (_text.Length > 0)
        {
            _text = _text.Remove(_text.Length - 1);
        }
	}

	public void OnAccept()
	{        
		OnNextWindow();
	}

	public void OnCancel()
	{
        OnPreviousWindow();
	}
}
