/*
 * Shows a countdown with a reason sprite and, in the revive case, a quick-revive action paid for
 * with an item or with gold. SetCountDownTime stores the duration, type and a realtime start stamp
 * in static fields, and Update derives the remaining seconds from them each frame. When the block
 * opens, OnUIToggle picks the sprite from the stored type. Quick revive sends a revive command
 * over the main connection. Without the item it falls back to gold, either directly or after a
 * confirmation whose checkbox is saved to game settings.
 */
using UnityEngine;
using Assets.Core;
using Assets.Core.Helper;
using CProto;
using Assets.GameLogic.GameModules.DungeonModule;
using static Assets.GameLogic.GameDefines;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.PackModule;
using Assets.GameLogic.GameModules.ItemBagModule;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.Worldmap;
using Assets.GameLogic.GameModules.GameSettingModule;

/// <summary>
/// 秘境倒计时UI~
/// </summary>
public class CountDownView : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it stays null until the component's first frame.
    /// </summary>
    public static CountDownView Instance = null;

    public UISprite spt_reason;
    public UISprite spt_countdown;
    public UILabel label_time;
    public GameObject funcQuickRevive;

    /// <summary>
    /// Static, so SetCountDownTime works before any view exists; the last call wins.
    /// </summary>
    private static uint _dwTime;
    private static float _dwTimeStartLine;
    private static uint _nType;
    GrayscaleEffect _grayEffect;

    private bool _reviveHint; // 复活时是否显示消耗道具的提示

    void Start()
    {
        Instance = this;
        spt_reason.transform.localScale = new Vector3(120, 30, 1);
        spt_countdown.transform.localScale = new Vector3(120, 22, 1);

        spt_reason.transform.localPosition = new Vector3(-222, 40, -1);
        spt_countdown.transform.localPosition = new Vector3(-90, 40, -1);
    }

    void Update()
    {
        // Remaining = duration + start stamp − now; e.g. 60 s set at realtime 100 reads 15 at
        // realtime 145. realtimeSinceStartup ignores timeScale.
        float secondRemain = (float)_dwTime + _dwTimeStartLine - Time.realtimeSinceStartup;
        // At or below zero the label keeps its last text rather than showing zero or a negative
        // time.
        if (secondRemain > 0)
        {
            // The int cast truncates, so 14.9 s shows as 14.
            label_time.text = DRAVEVANHelper.Time2String((int)secondRemain);
        }
    }

    public static void SetCountDownTime(uint dwTime, uint nType)
    {
        _dwTime = dwTime;
        _dwTimeStartLine = Time.realtimeSinceStartup;
        _nType = nType;
    }
	
	private void OnUIToggle(UIBlock ui)
	{
		if(ui.Opened)
		{
            // Types 1 and 2 only swap the sprite and hide quick revive. Type 3 also reads the
            // consume-hint setting and shows quick revive. Any other type hides the reason sprite
            // and leaves quick revive as it was.
            if (_nType == 1)
            {
                spt_reason.enabled = true;
                spt_reason.spriteName = "countdown_start";
                funcQuickRevive.SetActiveRecursively(false);
            }
            else if (_nType == 2)
            {
                spt_reason.enabled = true;
                spt_reason.spriteName = "countdown_end";
                funcQuickRevive.SetActiveRecursively(false);
            }
            else if (_nType == 3)
            {
                _reviveHint = GameSettingModule.Instance.ReviveConsumeHint;
                spt_reason.enabled = true;
                spt_reason.spriteName = "countdown_revive";
                funcQuickRevive.SetActiveRecursively(true);
            }
            else
            {
                spt_reason.enabled = false;
            }
            // Overrides the type choice: in imperial PVP quick revive is hidden even for type 3.
            if (PVPImperialAGBattleUIView.isPVPImperial) 
            {
                funcQuickRevive.SetActiveRecursively(false);
            }
		}
		else
		{
			if(_grayEffect != null)
			{
				GameObject.Destroy(_grayEffect);
			}
		}
	}

    private void OnQuickRevive()
    {
        CMD_DUNGEON_QUICK_REVIVECS csQuickRevice = new CMD_DUNGEON_QUICK_REVIVECS();
        csQuickRevice.Cmd = (int)CMD_DUNGEON.CS_QUICK_REVIVE;
        csQuickRevice.m_dwMapID = WorldmapModule.Instance.CurrentMap.Id;

        //检查道具是否足够
        int itemID = CSConfig.reviveItemID;
        ItemObj item = ItemBag.Instance.GetItemByID(itemID);
        // Owning the item sends m_bCurr 0; otherwise the same item's buy price in gold is used,
        // with m_bCurr 1.
        if (item != null)
        {
            csQuickRevice.m_bCurr = 0;
            GameOnlineManager.MainConnection.SendMsg(csQuickRevice);
        }
        else
        {
            //金钱是否足够
            ItemData itemData = PackObjManager.Instance.GetItemData((short)itemID);
            // With the hint on, nothing is sent here; OnReviveByCrystal decides after the player
            // answers.
            if (_reviveHint)
            {
                UIMsgCenter.MsgBox(string.Format(Localization.instance.Get("dungeon_revive_lack_item"), itemData.name, itemData.buyPrice), UIMsgBox.ButtonType.YESNO_CHECK, OnReviveByCrystal, null, null, null, null);
            }
            else
            {
                Player masterPlayer = CharacterManager.Instance.MasterPlayer();
                int gold = (int)masterPlayer.GetAttribute(CONSTANT.LIFEATT_GOLD);
                // A local gold check against the item's price; e.g. 50 gold against a price of 50
                // passes.
                if (gold >= itemData.buyPrice)
                {
                    csQuickRevice.m_bCurr = 1;
                    GameOnlineManager.MainConnection.SendMsg(csQuickRevice);
                }
                else
                {
                    UIMsgCenter.Warning(string.Format(Localization.GetString("dungeon_revive_lack_money"), itemData.name));
                }
            }
        }
    }

    private void OnReviveByCrystal(UIMsgBox.Result result)
    {
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            //金钱是否足够
            Player masterPlayer = CharacterManager.Instance.MasterPlayer();
            int gold = (int)masterPlayer.GetAttribute(CONSTANT.LIFEATT_GOLD);
            ItemData itemData = PackObjManager.Instance.GetItemData((short)CSConfig.reviveItemID);
            CMD_DUNGEON_QUICK_REVIVECS csQuickRevice;
            if (gold >= itemData.buyPrice)
            {
                csQuickRevice = new CMD_DUNGEON_QUICK_REVIVECS();
                csQuickRevice.Cmd = (int)CMD_DUNGEON.CS_QUICK_REVIVE;
                csQuickRevice.m_dwMapID = WorldmapModule.Instance.CurrentMap.Id;
                csQuickRevice.m_bCurr = 1;
                GameOnlineManager.MainConnection.SendMsg(csQuickRevice);
            }
            else
            {
                UIMsgCenter.Warning(string.Format(Localization.GetString("dungeon_revive_lack_money"), itemData.name));
            }
            // Ticking the box on YES turns the hint off for later revives, and NO turns it back
            // on; either way the value is written to the settings below.
            _reviveHint = !result.Checked;
        }
        else
        {
            _reviveHint = true;
        }
        GameSettingModule.Instance.ReviveConsumeHint = _reviveHint;
    }

    /// <summary>
    /// Prefers the dungeon module's last camera and falls back to Camera.main when there is no
    /// module instance.
    /// </summary>
    private Camera SceneCamera
    {
        get
        {
            DungeonModule module = DungeonModule.Instance;
            if (module != null)
            {
                return module.LastCamera;
            }
            return Camera.main;
        }
    }
}
