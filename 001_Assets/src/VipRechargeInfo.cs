/*
 * Shows the player's current VIP level, the amount left to reach the next level, and a progress
 * bar with a current/required ratio. RefreshInfoPanel stores the three inputs and then redraws
 * everything.
 */
using UnityEngine;
using Assets.Core;
using Assets.Core.Helper;
using Assets.GameLogic.GameModules.VIPModule;

public class VipRechargeInfo : MonoBehaviour
{
    public UILabel PreVIP;
    public UILabel CurrentLevel;
    public UILabel NextLevel;
    public UISlider slider;
    public UILabel ratio;
    private VIPInfo _info;
    private VIPInfo _nextInfo;
    private int _currentRecharge;
    public void RefreshUpdateLebel()
    {
        NextLevel.enabled = true;
        // With levelRequest 500 and 200 recharged, upValue is 300, the bar sits at 0.4 and the
        // ratio reads 200/500.
        int upValue = _nextInfo.BasData.levelRequest - _currentRecharge;
        int nextID = _nextInfo.BasData.ID;
        if (_info != null)
        {
            // When the next and current levels share an ID, the player is at the top level; with
            // no current info, the label text is left unchanged.
            if (nextID == _info.BasData.ID)
            {
                NextLevel.text = Localization.GetString("vip_max");
            }
            else
            {
                NextLevel.text = string.Format(Localization.GetString("vip_updateTips"), upValue, nextID);
            }
        }
        RefreshSlider(_currentRecharge, _nextInfo.BasData.levelRequest);
        ratio.text = _currentRecharge.ToString()+ "/" + _nextInfo.BasData.levelRequest.ToString();
    }

    public void RefreshInfoPanel(VIPInfo info, VIPInfo nextInfo, int currentRecharge)
    {
        _info = info;
        // nextInfo must not be null, because RefreshUpdateLebel reads its data directly.
        _nextInfo = nextInfo;
        _currentRecharge = currentRecharge;
        RefreshUpdateLebel();
        if (_info != null)
        {
            CurrentLevel.text = _info.BasData.ID.ToString();
        }
        else
        {
            CurrentLevel.text = "0";
        }
        Vector3 pos = CurrentLevel.transform.localPosition;
        Transform newTran = PreVIP.transform;
        // Places CurrentLevel right after PreVIP's width: x 10, scale 20 and relativeSize 3 give x
        // = 70.
        CurrentLevel.transform.localPosition = new Vector3(newTran.localPosition.x + newTran.localScale.x * PreVIP.relativeSize.x, pos.y, pos.z);
    }

    public void RefreshSlider(float current, float updateRequest)
    {
        // At or above the requirement the bar is full; a requirement of 0 with a non-negative
        // current also lands there, so no division by zero happens.
        if (current < updateRequest)
        {
            slider.sliderValue = current / updateRequest;
        }
        else
        {
            slider.sliderValue = 1;
        }
    }
}
