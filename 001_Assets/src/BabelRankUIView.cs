/*
 * A ranking window shared by the tower and the evening mode. When the window opens,
 * EveningUIView.b_CheckEveningOpen decides whether to listen for the evening ranking event or to
 * request the tower ranking and listen for it. When it closes, it unsubscribes, clears the flag
 * and always removes the tower handler. Either handler refills the list and then the player's own
 * row from the matching manager.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.BabelModule;
using CProto;
using Assets.GameLogic.GameModules.EveningModule;
using Assets.Core;

public class BabelRankUIView : MonoBehaviour
{

    public BabelRankList List;
    public BabelRankTheme SelfItem;

    void Start()
    {
    }

    public void OnUIToggle(UIBlock ui)
    {
        if (ui.Opened)
        {
            if (EveningUIView.b_CheckEveningOpen)
            {
                Module<EveningManager>.Instance.refreshEveningRankEvent += RefreshEveningInfo;

            }
            else
            {
                Module<BabelManager>.Instance.RequestRank();
                Module<BabelManager>.Instance.refreshBabelRankEvent += RefreshInfo;
            }
            
        }
        else
        {
            if (EveningUIView.b_CheckEveningOpen)
            {
                Module<EveningManager>.Instance.refreshEveningRankEvent -= RefreshEveningInfo;
            }

            // Clearing the flag means the next opening defaults to the tower ranking unless
            // EveningUIView sets the flag again.
            EveningUIView.b_CheckEveningOpen = false;

            Module<BabelManager>.Instance.refreshBabelRankEvent -= RefreshInfo;
        }
    }

    /// <summary>
    /// Toggles whichever block this view was opened from, EveningUI or BabelRankUI.
    /// </summary>
    void Togoggle()
    {
        if (EveningUIView.b_CheckEveningOpen)
        {
            MainUI.Instance.ToggleUIBlock("EveningUI");
        }
        else
        {
            MainUI.Instance.ToggleUIBlock("BabelRankUI");
        }
    }

    void RefreshEveningInfo(TowerRank[] ranks)
    {
        RefreshList(ranks);
        SelfItem.ResetItem(Module<EveningManager>.Instance.SelfInfo, Module<EveningManager>.Instance.SelfRank);
    }

    void RefreshInfo(TowerRank[] ranks)
    {
        RefreshList(ranks);
        RefreshSelf();
    }

    void RefreshList(TowerRank[] ranks)
    {
        List.InitialList(ranks);
    }

    void RefreshSelf()
    {
        SelfItem.ResetItem(Module<BabelManager>.Instance.SelfInfo, Module<BabelManager>.Instance.SelfRank);
    }
}
