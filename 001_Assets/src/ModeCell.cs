/*
 * Shows one practice mode as a clickable cell and passes the player's choice on to a manager
 * object. Start fills the name and cost labels for the cell's mode. A click stores the mode on the
 * manager's Practice component and then sends it a "SelectMode" message. WaitPractice and
 * ResetMethod switch the background sprite between its highlighted and normal look.
 */
using UnityEngine;
using static Assets.GameLogic.GameDefines;
using Assets.Core.Helper;


public class ModeCell : MonoBehaviour {
	

	/// <summary>
	/// 对应的挑战模式类型
	/// </summary>
    public Practice.PracticeMode practiceMode;
	
	
	
	/// <summary>
	/// 控制有效按钮和无效按钮的sprite
    /// </summary>
    public UISlicedSprite bg;
    private bool _isEnable;
    private bool _isSelect;
    private bool _isOneKey;
    #region 供Unity Editor 赋值

    public UILabel nameLabel;
    public UILabel consumeLabel;
	public GameObject managerTarget;

    #endregion
	
    private string _functionName;

	// Use this for initialization
	void Start () {
        RefreshMoney();
	}
	
    /// <summary>
    /// 模式闪烁 
    /// </summary>
    private void FlashMode(bool flash)
    {
        // true picks the highlighted sprite "radio2_2" and false restores "radio2_1"; with no bg
        // assigned, neither case changes anything.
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
            {
                bg.spriteName = "radio2_1";
            }
        }
    }

    /// <summary>
    /// 等待挑战 
    /// </summary>
    public void WaitPractice()
    {
        _isSelect = true;
        Debug.Log("等待训练");
        FlashMode(this._isSelect);
    }

    /// <summary>
    /// 复位 
    /// </summary>
    public void ResetMethod()
    {
        this._isSelect = false;
        FlashMode(this._isSelect);
    }
    /// <summary>
    /// 当点击具体挑战模式时，将点击的模式传递到外部管理器进行管理 
    /// </summary>
    void OnClick()
    {
        Debug.Log("Click");
        _isOneKey = false;
        Practice temp = managerTarget.GetComponent<Practice>();
        // The mode is written to Practice before the message goes out, so a SelectMode handler on
        // the manager already sees this cell's mode.
        temp.CurrentMode = practiceMode;
        _functionName = "SelectMode";
        Send(_functionName);
    }
    /// <summary>
    /// 调用SelectMode 方法 
    /// </summary>
    void Send(string functionName)
    {
        if (string.IsNullOrEmpty(functionName))
        {
            return;
        }
        // Without a target, the message goes back to this cell's own object.
        if (managerTarget == null)
        {
            managerTarget = gameObject;
        }
        // DontRequireReceiver lets the call pass silently when no component on the target has a
        // method with this name; this cell's gameObject is passed as the argument.
        managerTarget.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }


    /// <summary>
    /// 刷新挑战模式消耗的金钱 
    /// </summary>
    public void RefreshMoney()
    {
        // Each mode pairs one localization key with one CSConfig price; a mode not listed here
        // leaves both labels as they were.
        switch (practiceMode)
        {
            case Practice.PracticeMode.Dan1:
                nameLabel.text = Localization.instance.Get("practice_civilianMode");
                consumeLabel.text = CSConfig.practiceCoin.ToString();
                break;
            case Practice.PracticeMode.Normal:
                nameLabel.text = Localization.instance.Get("practice_knightMode");
                consumeLabel.text = CSConfig.practiceGold1.ToString();
                break;
            case Practice.PracticeMode.Dan2:
                nameLabel.text = Localization.instance.Get("practice_craftsmanMode");
                consumeLabel.text = CSConfig.practiceGold2.ToString();
                break;
            case Practice.PracticeMode.Dream:
                nameLabel.text = Localization.instance.Get("practice_nobleMode");
                consumeLabel.text = CSConfig.practiceGold3.ToString();
                break;
        }
    }
}
