/*
 * Static helpers that open or close a UI block by name through MainUI. Show closes an already open
 * block, then opens it again with KeepInStack true; if no block exists yet, it opens one by name.
 * Hide closes the block with KeepInStack false and can also destroy it. An empty or null name does
 * nothing.
 */
using UnityEngine;
using System;
using static Assets.GameLogic.GameDefines;
using IndexedDictionary = System.Collections.Generic.Dictionary<int, MirutilitySample.DataCenter.StaticData.TableVO>;
using Assets.Core.Helper;
using Log = Assets.Core.Log;
using Assets.GameLogic.Data;
using Assets.Core.DataManager;
using Assets.GameLogic.GameModules.ServerTime;
using Assets.Core;

public class TopRightUIManager
{
    public static void Show(string ui)
    {
        if (string.IsNullOrEmpty(ui))
        {
            return;
        }

        UIBlock uiblock = MainUI.Instance.GetUIBlock(ui);

        if (uiblock != null)
        {
            if (uiblock.Opened)
            {
                uiblock.KeepInStack = false;
                MainUI.Instance.ShowUIBlock(uiblock, false);
            }

            uiblock.KeepInStack = true;
            MainUI.Instance.ShowUIBlock(uiblock, true);
        }
        else
        {
            MainUI.Instance.ShowUIBlock(ui, true);
        }
    }

    public static void Hide(string ui, bool forceDestroy = false)
    {
        if (string.IsNullOrEmpty(ui))
        {
            return;
        }

        UIBlock uiblock = MainUI.Instance.GetUIBlock(ui);

        if (uiblock != null)
        {
            uiblock.KeepInStack = false;
            MainUI.Instance.ShowUIBlock(uiblock, false);
            if (forceDestroy)
            {
                // The object is made active before PurgeStaticInfo is sent, and the message needs
                // no receiver; the object is destroyed right after.
                uiblock.gameObject.active = true;
                uiblock.gameObject.SendMessage("PurgeStaticInfo", SendMessageOptions.DontRequireReceiver);
                UnityEngine.Object.Destroy(uiblock.gameObject);
            }
        }
    }
}
