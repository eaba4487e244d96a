/*
 * Holds the labels and buttons of a manor row plus a member record, and decodes UTF-8 byte arrays
 * into strings.
 */
using Newtonsoft.Json;
using System.Text;
using CProto;
using ProtoBuf;
using Assets.Core;
using Assets.Core.Helper;
using Assets.GameLogic;
using Assets.GameLogic.Data;
using Assets.GameLogic.Debuger;
using Assets.GameLogic.GameModules.ArmyGroupModule;
using Assets.GameLogic.GameModules.RelationshipModule;
using Assets.GameLogic.GameModules.PackModule;
using Assets.GameLogic.GameModules.ItemModule;
using UnityEngine;
using Assets.GameLogic.TexturesMachine;
using Assets.Core.AssetUtility;
using Assets.Core.AssetUtility.AssetPath;

public class AGManorItem : MonoBehaviour
{
    public UILabel NameLabel;
    public UILabel DefendLabel;
    public UILabel TaxLabel;
    public UIDisableButton FixDisableBtn;
    public UIDisableButton GetDisableBtn;

    private GangRole _roleData;

    private void ResetItem(GangRole role, bool isLeader)
    {

    }

    private void GetTax()
    {
    }

    private void FixDefend()
    {
    }

    /// <summary>
    /// A null array yields null, so callers must accept a null result.
    /// </summary>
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
