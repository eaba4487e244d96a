// Stand-in for NGUI's UIInput: keeps the typed text and shows it on its label.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public UILabel label;
    public int maxChars;
    public GameObject eventReceiver;
    public string functionName = "OnSubmit";

    private string mText = "";

    public bool selected { get; set; }

    public string text
    {
        get { return mText; }
        set
        {
            mText = value ?? "";
            if (maxChars > 0 && mText.Length > maxChars)
            {
                mText = mText.Substring(0, maxChars);
            }
            if (label != null)
            {
                label.text = mText;
            }
        }
    }
}
