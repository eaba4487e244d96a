using UnityEngine;

/// <summary>
/// A group of three checkboxes of which one is ticked: the sweep's run count.
/// </summary>
public class CheckBoxControl : MonoBehaviour
{
    public enum SelectResult
    {
        Result1,
        Result2,
        Result3,
    }

    public UICheckbox checkBox2;
    public UICheckbox checkBox3;

    public SelectResult Selected
    {
        get
        {
            if (checkBox3 != null && checkBox3.isChecked)
            {
                return SelectResult.Result3;
            }
            if (checkBox2 != null && checkBox2.isChecked)
            {
                return SelectResult.Result2;
            }
            return SelectResult.Result1;
        }
    }
}
