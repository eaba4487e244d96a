// Stand-in for NGUI's UICheckbox: a click flips its state, shows or hides its check sprite and tells
// its receiver.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
    public delegate void OnStateChange(bool state);

    public UISprite checkSprite;
    public bool startsChecked;
    public Transform radioButtonRoot;
    public GameObject eventReceiver;
    public string functionName = "OnActivate";
    public OnStateChange onStateChange;

    private bool mChecked;
    private bool mStarted;

    public bool isChecked
    {
        get { return mChecked; }
        set { Set(value); }
    }

    void Start()
    {
        if (!mStarted)
        {
            mStarted = true;
            mChecked = !startsChecked;
            Set(startsChecked);
        }
    }

    void OnClick()
    {
        if (enabled)
        {
            isChecked = radioButtonRoot != null || !isChecked;
        }
    }

    private void Set(bool state)
    {
        mStarted = true;
        if (mChecked == state)
        {
            return;
        }
        if (radioButtonRoot != null && state)
        {
            foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
            {
                if (cb != this && cb.radioButtonRoot == radioButtonRoot)
                {
                    cb.Set(false);
                }
            }
        }
        mChecked = state;
        if (checkSprite != null)
        {
            checkSprite.alpha = state ? 1f : 0f;
        }
        if (onStateChange != null)
        {
            onStateChange(state);
        }
        // A null eventReceiver gets no message in this stub, while NGUI's UICheckbox defaults it
        // to its own object; the check sprite's alpha also jumps rather than tweens.
        if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
        {
            eventReceiver.SendMessage(functionName, state, SendMessageOptions.DontRequireReceiver);
        }
    }
}
