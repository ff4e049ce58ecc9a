using UnityEngine;

/// <summary>
/// Base of the windows: Open and Close show and hide the window's object, and a window closes
/// itself on Awake until the manager opens it.
/// </summary>
public class GenericWindow : MonoBehaviour
{
    public static WindowManager manager;

    public Windows nextWindow;
    public Windows previousWindow;

    public virtual void Open()
    {
        gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
    }

    protected virtual void Awake()
    {
        Close();
    }

    // Changes screen: every open window closes, then the one at index opens.
    public void OnNextWindow(int index)
    {
        manager.Open(index, true);
    }

    public void OnNextWindow()
    {
        OnNextWindow((int)nextWindow - 1);
    }

    public void OnPreviousWindow()
    {
        OnNextWindow((int)previousWindow - 1);
    }
}
