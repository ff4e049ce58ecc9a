using UnityEngine;

/// <summary>
/// Holds the windows in the order of enum Windows (index = value - 1), then any window without a
/// Windows value, and opens the first one when the scene starts.
/// </summary>
public class WindowManager : MonoBehaviour
{
    public GenericWindow[] windows;
    public int firstWindow;

    private void Awake()
    {
        GenericWindow.manager = this;
    }

    private void Start()
    {
        Open(firstWindow);
    }

    public GenericWindow GetWindow(int index)
    {
        return windows[index];
    }

    // Opens the window over the others, or alone when closeAllOpen is set.
    public GenericWindow Open(int index, bool closeAllOpen = false)
    {
        if (closeAllOpen)
        {
            foreach (GenericWindow window in windows)
            {
                if (window.gameObject.activeSelf) window.Close();
            }
        }
        windows[index].Open();
        return windows[index];
    }
}
