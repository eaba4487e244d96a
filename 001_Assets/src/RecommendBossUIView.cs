/*
 * Panel with advice for the current map's boss and links to the matching upgrade screens. Awake
 * sets the static instance and loads the advice table. Each time the panel opens, OnUIToggle looks
 * up the row keyed by the current map ID and copies its text into the labels. Four of the five
 * Open methods open a UI block only when that function is unlocked, and show a notice otherwise;
 * Warp closes the panel and sends the player to the main city.
 */
using UnityEngine;
using IndexedDictionary = System.Collections.Generic.Dictionary<int, MirutilitySample.DataCenter.StaticData.TableVO>;
using Assets.GameLogic.Data;
using Assets;
using Assets.GameLogic.GameModules.Worldmap;
using Assets.Core;
using Assets.GameLogic.GameModules.VipModule;
using Assets.Core.DataManager;
using pb = global::Protocol;
using System.Collections.Generic;

public class RecommendBossUIView : MonoBehaviour {

    #region field

    public UILabel PracticeLabel;

    public UILabel TattooLabel;
    public UILabel ForgeLabel;
    public UILabel FormationLabel;
    public UILabel TacticeLabel;
    public UILabel BossTips;
    private uint _currentMapID;

    /// <summary>
    /// Advice rows keyed by map ID, loaded once in Awake; OnUIToggle reads them, so Awake has to
    /// run before the panel first opens.
    /// </summary>
    private DataManager<BossAdviseData> _bossAdviseDataMgr = new DataManager<BossAdviseData>();
    public static RecommendBossUIView Instance;
    #endregion

    #region properity
    public DataManager<BossAdviseData> BossAdviseDataMgr
    {
        get
        {
            return _bossAdviseDataMgr;
        }
    }
    #endregion

    // Use this for initialization
    void Start()
    {
        // Only the five advice labels are rescaled here; BossTips keeps its scene scale.
        this.PracticeLabel.transform.localScale = new Vector3(20, 20, 1);
        this.TattooLabel.transform.localScale = new Vector3(20, 20, 1);
        this.ForgeLabel.transform.localScale = new Vector3(20, 20, 1);
        this.FormationLabel.transform.localScale = new Vector3(20, 20, 1);
        this.TacticeLabel.transform.localScale = new Vector3(20, 20, 1);
        
    }

    void Awake()
    {
        Instance = this;
        _bossAdviseDataMgr.Load("Data/BossAdviseData");
    }

    public void OnUIToggle(UIBlock ui)
    {
        if (ui.Opened)
        {
            // The map ID is cast to short for the lookup. If no row exists for the map, the labels
            // keep the text from the previous refresh.
            _currentMapID = Assets.Core.Module<WorldmapModule>.Instance.CurrentMap.Id;
            BossAdviseData _tmpData = _bossAdviseDataMgr.GetData((short)(_currentMapID)) as BossAdviseData;
            if (_tmpData != null)
            {
                RefreshData(_tmpData);
            }
        }
        else
        {
        }
    }

    void RefreshData(BossAdviseData data)
    {
        PracticeLabel.text = data.practice;
        TattooLabel.text = data.tattoo;
        ForgeLabel.text = data.forge;
        // TacticeLabel shows the row's star field.
        TacticeLabel.text = data.star;
        FormationLabel.text = data.formation;
        BossTips.text = data.boss;
    }

    void Warp()
    {
        // Hides this panel and the module-state display before the warp starts.
        MainUI.Instance.ShowUIBlock("RecommendBossUI", false);
        UIMsgCenter.HideModuleState();
        Assets.Core.Module<WorldmapModule>.Instance.WarpMainCity();
    }

    void CloseUI()
    {
        MainUI.Instance.ShowUIBlock("RecommendBossUI", false);
    }

    void OpenPractice()
    {
        // When the function is missing from the opened list, only the shared notice string is
        // shown and no block opens.
        if (FunctionView.Instance.AllOpenedFunctions.Contains(IconFlyin.FlyTarget.Trainning))
        {
            MainUI.Instance.ShowUIBlock("PracticeUI", true);
        }
        else
        {
            UIMsgCenter.Notify(Localization.GetString("chat_temp"), false);
        } 
    }

    void OpenTattoo()
    {
        if (FunctionView.Instance.AllOpenedFunctions.Contains(IconFlyin.FlyTarget.Tattoo))
        {
            MainUI.Instance.ShowUIBlock("SoulCatch", true);
        }
        else
        {
            UIMsgCenter.Notify(Localization.GetString("chat_temp"), false);
        }  
    }

    void OpenFormation()
    {
        // Unlike the other Open methods, the formation screen opens without an unlock check.
        MainUI.Instance.ShowUIBlock("FormationUI", true);
    }

    void OpenTactice()
    {
        if (FunctionView.Instance.AllOpenedFunctions.Contains(IconFlyin.FlyTarget.tactics))
        {
            MainUI.Instance.ShowUIBlock("Tactics", true);
        }
        else
        {
            UIMsgCenter.Notify(Localization.GetString("chat_temp"), false);
        }  
    }

    void OpenForge()
    {
        if (FunctionView.Instance.AllOpenedFunctions.Contains(IconFlyin.FlyTarget.forge))
        {
            MainUI.Instance.ShowUIBlock("EquipForge", true);
        }
        else
        {
            UIMsgCenter.Notify(Localization.GetString("chat_temp"), false);
        } 
    }
}
