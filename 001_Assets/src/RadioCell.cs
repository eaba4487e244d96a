/*
 * A radio-button cell. Select and ResetMethod switch its background between two sprites. A click
 * on an enabled cell sends SelectMode, with the cell's GameObject, to managerTarget, and the
 * receiver decides which cell becomes selected. TavernView.SelectMode copies nRadioValue from the
 * chosen cell into its open rate.
 */
using UnityEngine;

public class RadioCell : MonoBehaviour {
    
    public UISlicedSprite bg;
    bool _isSelect;
    public UILabel nameLabel;    
    public GameObject managerTarget = null;    
    string _functionName = null;
    public int nRadioValue;

    bool _isEnable = true;
    public bool IsEnable
    {
        get
        {
            return _isEnable;
        }
        set
        {
            _isEnable = value;
        }
    }

    void FlashMode(bool flash)
    {
        if (flash)
        {
            if (null != bg)
            {
                Debug.Log("flash mode!!");
                bg.spriteName = "radio2_2";
            }
                
        }            
        else
        {
            if (null != bg)
                bg.spriteName = "radio2_1";
        }
    }

    public void Select()
    {
        _isSelect = true;
        FlashMode(_isSelect);
    }

    public void ResetMethod()
    {
        _isSelect = false;
        FlashMode(_isSelect);        
    }


    void OnClick()
    {
        Debug.Log("Click");
        // A disabled cell only logs; no message is sent.
        if (_isEnable)
        {
            _functionName = "SelectMode";
            Send(_functionName);
        }
        else
        {
            Debug.Log("this mode isn't opened");
        }
    }

    void Send(string functionName)
    {
        if (string.IsNullOrEmpty(functionName))
        {
            return;
        }

        // With no target set, the message goes to this cell's own GameObject, and that object is
        // kept as the target from then on.
        if (managerTarget == null)
        {
            managerTarget = this.gameObject;
        }

        // DontRequireReceiver means a target without a SelectMode handler is ignored silently.
        managerTarget.SendMessage(functionName, this.gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
