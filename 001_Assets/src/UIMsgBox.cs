/*
 * Each public Show overload sets either a receiver object or a callback and clears the other, then
 * the private Show fills the text, labels, buttons and check box. Either button goes through
 * Answer, which builds the Result, hides the box unless BoxHideType is Manual, and then delivers
 * the Result. Hiding resets BoxHideType to Auto, so Manual lasts until the box is next hidden.
 */
using UnityEngine;

/// <summary>
/// The message box: shows a text with one or two buttons and an optional check box, and answers the
/// button pressed to a callback or to OnMsgBoxResult on a receiver object.
/// </summary>
public class UIMsgBox : MonoBehaviour
{
    public enum ButtonType
    {
        YES,
        OK,
        YESNO,
        YESNO_CHECK
    }

    public enum ResultType
    {
        YES,
        NO
    }

    public enum HideType
    {
        Auto,
        Manual
    }

    public class Result
    {
        public ResultType ResultID;
        public bool Checked;
        public object CustomData;
    }

    public delegate void OnMsgBoxResult(Result result);

    public UILabel MessageLabel;
    public GameObject YesButton;
    public UILabel YesLabel;
    public GameObject NoButton;
    public UILabel NoLabel;
    public UICheckbox CheckBox;
    public UILabel CheckLabel;
    /// <summary>
    /// Manual keeps the box open after a button press; Show(false) sets this back to Auto.
    /// </summary>
    public HideType BoxHideType;

    private GameObject _receiver;
    private OnMsgBoxResult _callback;
    private object _customData;

    void Awake()
    {
        Wire(YesButton, "OnYes");
        Wire(NoButton, "OnNo");
    }

    private void Wire(GameObject button, string functionName)
    {
        UIButtonMessage message = button.GetComponent<UIButtonMessage>();
        if (message == null)
        {
            message = button.AddComponent<UIButtonMessage>();
        }
        message.target = gameObject;
        message.functionName = functionName;
    }

    public void Show(string msg, ButtonType buttonType, GameObject eventReceiver, object customData = null, string yesLabel = null, string noLabel = null, string checkLabel = null)
    {
        _receiver = eventReceiver;
        // Clearing the callback keeps an earlier caller from also getting this box's answer.
        _callback = null;
        Show(msg, buttonType, customData, yesLabel, noLabel, checkLabel);
    }

    public void Show(string msg, ButtonType buttonType, OnMsgBoxResult eventReceiver, object customData = null, string yesLabel = null, string noLabel = null, string checkLabel = null)
    {
        // Clearing the receiver keeps an earlier receiver from also getting this box's answer.
        _receiver = null;
        _callback = eventReceiver;
        Show(msg, buttonType, customData, yesLabel, noLabel, checkLabel);
    }

    public void Show(bool show)
    {
        gameObject.SetActive(show);
        if (!show)
        {
            BoxHideType = HideType.Auto;
        }
    }

    private void Show(string msg, ButtonType buttonType, object customData, string yesLabel, string noLabel, string checkLabel)
    {
        _customData = customData;
        gameObject.SetActive(true);
        MessageLabel.text = msg;
        bool two = buttonType == ButtonType.YESNO || buttonType == ButtonType.YESNO_CHECK;
        // Given labels win. Without one, OK shows the ok text, while YES, YESNO and YESNO_CHECK
        // all show the yes text.
        YesLabel.text = yesLabel ?? Localization.GetString(buttonType == ButtonType.OK ? "generic_button_ok" : "generic_button_yes");
        NoLabel.text = noLabel ?? Localization.GetString("generic_button_no");
        // The No button appears only for YESNO and YESNO_CHECK; with one button, only Yes can
        // answer.
        NoButton.SetActive(two);
        CheckBox.gameObject.SetActive(buttonType == ButtonType.YESNO_CHECK);
        // The check box is reset on every showing, so an earlier tick never carries over. When the
        // box is hidden, Result.Checked is false.
        CheckBox.isChecked = false;
        CheckLabel.text = checkLabel ?? Localization.GetString("generic_check_nohint");
    }

    void OnYes()
    {
        Answer(ResultType.YES);
    }

    void OnNo()
    {
        Answer(ResultType.NO);
    }

    private void Answer(ResultType id)
    {
        // The result takes the check state and custom data of this showing before anything is
        // hidden.
        var result = new Result { ResultID = id, Checked = CheckBox.isChecked, CustomData = _customData };
        OnMsgBoxResult callback = _callback;
        GameObject receiver = _receiver;
        if (BoxHideType == HideType.Auto)
        {
            // Hiding happens before delivery, so a callback that shows this box again is not
            // hidden by this answer.
            Show(false);
        }
        // Each public Show sets only one of the callback and the receiver. If the one it set is
        // null, the answer goes nowhere.
        if (callback != null)
        {
            callback(result);
        }
        else if (receiver != null)
        {
            receiver.SendMessage("OnMsgBoxResult", result, SendMessageOptions.DontRequireReceiver);
        }
    }
}
