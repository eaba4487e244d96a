using UnityEngine;

/// <summary>
/// A button that can be switched off: while off, its image button is disabled, its button messages
/// do not reach their target and a tap shows the reason given, if any.
/// </summary>
public class UIDisableButton : MonoBehaviour
{
    private bool _enabled = true;
    private string _disableTip;

    public bool Enabled
    {
        get { return _enabled; }
        set { EnableButton(value, null); }
    }

    public void EnableButton(bool enable, string disableTip = null)
    {
        _enabled = enable;
        _disableTip = disableTip;
        foreach (UIButtonMessage message in GetComponents<UIButtonMessage>())
        {
            message.enabled = enable;
        }
        foreach (UIImageButton button in GetComponents<UIImageButton>())
        {
            button.enabled = enable;
        }
    }

    void OnClick()
    {
        if (!_enabled && !string.IsNullOrEmpty(_disableTip))
        {
            UIMsgCenter.Notify(_disableTip);
        }
    }
}
