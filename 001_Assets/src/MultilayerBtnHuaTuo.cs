/*
 * Handles a click on this button. When its second child label shows the localized multiplayer
 * caption, it asks the activity manager for multiplayer info on activity 8 and stores 8 as the
 * shared ActiveID.
 */
using UnityEngine;
using Assets.Core;
using CProto;
using Assets.Core.Helper;
using Assets.Core.Concurrent;
using Assets.GameLogic.GameModules.PackModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.Data;
using Assets.Core.DataManager;
using Assets.Core.Network;
using Assets.GameLogic.GameModules.ActivityModule;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.ItemBagModule;
using Assets.GameLogic.GameModules.CopyMapModule;
using Assets.GameLogic.GameModules.CopyMapModule.CopyMapModule;
using Assets.GameLogic.GameModules.GameObjModule;
using Assets.GameLogic.GameModules;

public class MultilayerBtnHuaTuo :MonoBehaviour {
    int LEVEL = 0;
    void OnClick()
    {
        // GetChild(1) needs at least two children under the button; any other label text makes the
        // click do nothing.
        if (gameObject.transform.GetChild(1).GetComponent<UILabel>().text == Localization.GetString("mainui_Multiplayer"))
        {
            Module<ActivityManager>.Instance.SendMulityplayerGetInfoCS(8);
            MultiplayerDate.ActiveID = 8;
        }
         
    }
}
