/*
 * Shows one member's name with a distribute button enabled only when the viewer is leader.
 * DistributeGoods hands the stored record and its name to ArmyGroupBagView and switches that
 * view's state on.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.ArmyGroupModule;
using CProto;
using Assets.Core.Helper;
using System.Text;

public class AGNameItem : MonoBehaviour
{
    public UILabel NameLabel;
    public UIDisableButton DisableBtn;

    private GangRole _roleData;

    public void ResetItem(GangRole role, bool isLeader)
    {
        // A null role leaves the row unchanged, including any earlier _roleData.
        if (role == null)
        {
            return;
        }
        _roleData = role;
        if (isLeader)
        {
            DisableBtn.EnableButton(true,null);
        }
        else
        {
            DisableBtn.EnableButton(false, null);
        }

        NameLabel.text = ConvertToString(role.m_szRoleName);
    }

    private void DistributeGoods()
    {
        // Relies on ResetItem having stored _roleData.
        ArmyGroupBagView.Instance.CurrentRole = _roleData;
        ArmyGroupBagView.Instance.NameLabel.text = ConvertToString(_roleData.m_szRoleName);
        ArmyGroupBagView.Instance.SwitchState(true);
    }

    public string ConvertToString(byte[] bytes)
    {
        string result = null;
        if (bytes != null)
        {
            result = Encoding.UTF8.GetString(bytes);
        }
        return result;
    }
}
