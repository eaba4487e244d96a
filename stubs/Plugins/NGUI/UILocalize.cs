// Stand-in for NGUI's UILocalize: sets its label's text from the localization key when enabled.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
    public string key;

    void OnEnable()
    {
        UILabel label = GetComponent<UILabel>();
        if (label != null && !string.IsNullOrEmpty(key))
        {
            label.text = Localization.GetString(key);
        }
    }
}
