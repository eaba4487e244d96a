/*
 * Shows the end-of-battle ranking screen. When the UI block opens, it copies the row text and
 * winner that PVPImperialAGBattleUIView left in static fields into PVPImperialFinalInfo records.
 * It then fills up to five rows, the player's own row and the final-kill line, and starts a frame
 * counter. After 1000 Update calls it warps the player to the main city, unless the player is
 * already there, and toggles this UI block closed.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Assets.Core;
using Assets.Core.Network;
using Assets.CustomLib.Component;
using CProto;
using Assets.CustomLib.Module;
using Assets.GameLogic.GameModules.Worldmap;
using Assets.GameLogic.GameModules.DungeonModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.MovieModule;
using Assets.CustomLib.UI;

public class PVPImperialRankUIView : MonoBehaviour
{
    /// <summary>
    /// CreateInfo indexes finalRankList with the same indices, so finalRankList must have at least
    /// Top5.Length entries.
    /// </summary>
    public PVPImperialFinalRankItem[] Top5 = new PVPImperialFinalRankItem[5];
    public UILabel FinalKillLabel;
    public PVPImperialFinalRankItem SelfItem;

    public static PVPImperialRankItem[] finalRankList;
    public static PVPImperialRankItem finalSelfRank;
    private PVPImperialFinalInfo _selfInfo;
    public static string PVPImperial_Winer;
    public static string PVPImperial_MapName;
    public void OnUIToggle(UIBlock ui)
    {
        if (ui.Opened)
        {
            CreateInfo();
        }
    }
    private bool isReturn;
    private int count;
    public List<PVPImperialFinalInfo> Infos = new List<PVPImperialFinalInfo > ();

    /// <summary>
    /// Counts frames, not seconds, so the delay depends on frame rate: at 60 frames per second,
    /// 1000 frames is about 17 seconds.
    /// </summary>
    void Update()
    {
        if (isReturn)
        {
            count++;
            if (count >= 1000)
            {
                count = 0;
                isReturn = false;
                OnWarpCity();
            }

        }
    }
    void CreateInfo()
    {
        Infos.Clear();
        for (int i = 0; i < Top5.Length; i++)
        {
            // Rows are copied by their label text, so a row the battle panel blanked is copied
            // with whatever text it holds.
            if (finalRankList[i] != null)
            {
                string r = finalRankList[i].rank.text;
                string n = finalRankList[i].name.text;
                string s = finalRankList[i].score.text;
                PVPImperialFinalInfo info = new PVPImperialFinalInfo(r, n, s);
                Infos.Add(info);
            }
        }
        string rrr = finalSelfRank.rank.text;
        string nnn = finalSelfRank.name.text;
        string sss = finalSelfRank.score.text;
        _selfInfo = new PVPImperialFinalInfo(rrr, nnn, sss);
        // The final-kill line is drawn first, then the top rows, then the own row; isReturn then
        // starts the countdown to leaving.
        RefreshFinalKill(PVPImperial_Winer, PVPImperial_MapName);
        RefreshList();
        RefreshSelfItem();
        isReturn = true;
    }

    private void RefreshList()
    {                
        for (int i = 0; i < Infos.Count; i++)
        {
            if (Top5[i] != null && Infos[i]!=null)
            {
                Top5[i].ResetItem(Infos[i]);
            }
        }

        // Rows past the copied count show dashes.
        for (int i = Infos.Count; i < Top5.Length; i++)
        {
            Top5[i].InitialItem();
        }
    }

    private void RefreshFinalKill(string gangName, string mapName)
    {
        // Reads the draw flag from the battle view. The draw format takes only the map name, as
        // {0}.
        if (!PVPImperialAGBattleUIView.isDrawgame)
        {
            FinalKillLabel.text = string.Format(Localization.GetString("pvp_imperial_ui_final"), gangName, mapName);
        }
        else
        {
            FinalKillLabel.text = string.Format(Localization.GetString("pvp_imperial_ui_final_drawgame"), mapName);
        }        
    }

    private void RefreshSelfItem()
    {
        if (_selfInfo != null)
        {
            SelfItem.ResetItem(_selfInfo);
        }
    }

    /// <summary>
    /// Resets the counter first so Update cannot fire again. The warp is skipped when the current
    /// state is already InMainCityState. Toggling the open block closes this screen.
    /// </summary>
    private void OnWarpCity()
    {
        count = 0;
        isReturn = false;

        UIMsgCenter.HideModuleState();
        string currentStateName = Assets.Core.StateManager.Instance.CurrentStateName;
        if (currentStateName != typeof(Assets.GameLogic.GameStates.InMainCityState).Name)
            Module<WorldmapModule>.Instance.WarpMainCity();
        MainUI.Instance.ToggleUIBlock("PVPImperialRankUI");           
    }

    /// <summary>
    /// Returns null for null input; otherwise it decodes the bytes as UTF-8.
    /// </summary>
    public string ConvertToString(byte[] bytes)
    {
        string str = null;
        if (bytes != null)
        {
            str = Encoding.UTF8.GetString(bytes);
        }

        return str;
    }
}
