using UnityEngine;

/// <summary>
/// A screen that MainUI opens and closes on its stack. Opening or closing sends OnUIToggle(UIBlock)
/// to the components on its object.
/// </summary>
public class UIBlock : MonoBehaviour
{
    public UIStack.StackName Stack = UIStack.StackName.FullScreen;
    public MainUI.UIAreas Area;
    public bool KeepInStack;
    public bool IsPopUpUI;

    private bool _opened;

    public bool Opened
    {
        get { return _opened; }
    }

    public void Open()
    {
        _opened = true;
        gameObject.SetActive(true);
        SendMessage("OnUIToggle", this, SendMessageOptions.DontRequireReceiver);
    }

    public void Close()
    {
        _opened = false;
        SendMessage("OnUIToggle", this, SendMessageOptions.DontRequireReceiver);
        gameObject.SetActive(false);
    }
}
