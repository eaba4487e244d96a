using UnityEngine;

/// <summary>
/// A screen that MainUI opens and closes on its stack. Opening or closing sends OnUIToggle(UIBlock)
/// to the components on its object; the first opening sends it once they have started. A block that
/// is DestroyOnClose is destroyed when it closes, so its next opening builds and starts it anew.
/// </summary>
public class UIBlock : MonoBehaviour
{
    public UIStack.StackName Stack = UIStack.StackName.FullScreen;
    public MainUI.UIAreas Area;
    public bool KeepInStack;
    public bool IsPopUpUI;
    public bool DestroyOnClose;

    private bool _opened;
    private bool _started;

    public bool Opened
    {
        get { return _opened; }
    }

    void Start()
    {
        _started = true;
        if (_opened)
        {
            SendMessage("OnUIToggle", this, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void Open()
    {
        _opened = true;
        gameObject.SetActive(true);
        if (_started)
        {
            SendMessage("OnUIToggle", this, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void Close()
    {
        _opened = false;
        SendMessage("OnUIToggle", this, SendMessageOptions.DontRequireReceiver);
        gameObject.SetActive(false);
        if (DestroyOnClose)
        {
            Destroy(gameObject);
        }
    }
}
