/*
 * Awake points each button's UIButtonMessage at this object, adding the component if the button
 * lacks one. A press hides the box, then sends a Result marked Confirmed for the first button or
 * Canceled for the second to OnImageMsgBoxResult on this object and its parents.
 */
using Assets.GameLogic.GameModules.BenefitModule;
using UnityEngine;

/// <summary>
/// A message box with a picture: shows a reward's icon, text and gain, and answers the button
/// pressed to OnImageMsgBoxResult on the objects above it.
/// </summary>
public class UIImageMsgBox : MonoBehaviour
{
    public enum ReturnType
    {
        Confirmed,
        Canceled
    }

    public class Result
    {
        public ReturnType ResultID;
    }

    public UISprite Icon;
    public UILabel MessageLabel;
    public UILabel gainLabel;
    public GameObject Button1;
    public GameObject Button2;

    void Awake()
    {
        Wire(Button1, "OnButton1Click");
        Wire(Button2, "OnButton2Click");
    }

    /// <summary>
    /// An existing UIButtonMessage is reused and only retargeted, so its other settings are kept.
    /// </summary>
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

    public void Show(bool show)
    {
        gameObject.SetActiveRecursively(show);
    }

    /// <summary>
    /// Showing a reward always activates the whole box before the icon, message and coin gain are
    /// filled in.
    /// </summary>
    public void Show(DailyReward reward)
    {
        gameObject.SetActiveRecursively(true);
        Icon.spriteName = reward.icon;
        MessageLabel.text = reward.msg;
        gainLabel.text = reward.CoinGain.ToString();
    }

    public void OnButton1Click()
    {
        Answer(ReturnType.Confirmed);
    }

    public void OnButton2Click()
    {
        Answer(ReturnType.Canceled);
    }

    private void Answer(ReturnType id)
    {
        // The box is hidden before the result is sent, so a receiver that reopens it is not hidden
        // again afterwards.
        Show(false);
        gameObject.SendMessageUpwards("OnImageMsgBoxResult", new Result { ResultID = id }, SendMessageOptions.DontRequireReceiver);
    }
}
