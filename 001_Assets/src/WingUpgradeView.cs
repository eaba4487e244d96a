/*
 * Shows the current and next wing on two render-textured copies of the player model, with their
 * stats, the upgrade cost and a lucky bar, and sends single or repeated upgrade requests. Awake
 * builds the render textures; OnUIToggle subscribes the wing-change handler and the upgrade notify
 * message on open and removes them on close, and OnDestroy repeats the removal. An upgrade goes
 * through OnUpgrade to UpgradeWing(2) when items suffice, or to UpgradeWing(1) with gold, after an
 * optional confirm box. The server reply in OnMiracleUpgrade stops on success or schedules another
 * OnUpgrade while continuous mode is on, and that mode lives only in the button caption.
 */
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.ItemBagModule;
using Assets.GameLogic.GameModules.MiracleModule;
using Assets.GameLogic.GameModules.PackModule;
using CProto;
using UnityEngine;

using Assets.Core;
using Assets.Core.DataManager;
using Assets.Core.Concurrent;
using Assets.Core.SceneLoader;
using Assets.Core.Network;
using Assets.GameLogic.GameModules.GameSettingModule;
using Assets.GameLogic.GameModules.GameOnlineModule;

public class WingUpgradeView : MonoBehaviour
{
	public UILabel curWingDesc;
	public UILabel curWingName;
	public UILabel nextWingDesc;
	public UILabel nextWingName;
	public UILabel itemDesc;
	public UILabel buttonDesc;
	public UILabel luckyDesc;
	public UISlider luckyBar;
	public Transform curChar;
	public Transform nextChar;
	public GameObject succBox;
	public UILabel rationText;		// 幸运百分比文本
	public UISprite UpgradeItemSprite;


	/// <summary>
	/// Points at this view while it is open and is reset to null on close.
	/// </summary>
	private static WingUpgradeView _instance;

	private Camera _curCam;
	private Camera _nextCam;
	private Transform _curGround;
	private Transform _nextGround;
	private UITexture _curTex;
	private UITexture _nextTex;
	private MiracleMgr.MiracleChange _changeHandler;
	/// <summary>
	/// When true, lacking items shows a confirm box before gold is spent; loaded from game settings
	/// on open and written back after the box.
	/// </summary>
	private bool _comsumeHint;

	/// <summary>
	/// Continuous-upgrade flag kept in the button caption: true exactly when the caption is the
	/// stop-upgrade string, so setting it also changes what the button shows.
	/// </summary>
	private bool ConUpgrade
	{
		get { return buttonDesc.text == Localization.GetString("miracle_wing_btn_stopupgrade"); }
		set
		{
			if (value)
				buttonDesc.text = Localization.GetString("miracle_wing_btn_stopupgrade");
			else
			{
				buttonDesc.text = Localization.GetString("miracle_wing_btn_conupgrade");
			}
		}
	}

	float _lastRefresh = 0;

	public UILabel En_label;

	void Awake()
	{
		_curCam = curChar.GetComponentInChildren<Camera>();
		_curGround = curChar.Find("Ground");
		_curTex = curChar.GetComponentInChildren<UITexture>();
		// 450x600 with a 24-bit depth buffer; an aspect of 0.75 equals 450/600, so the preview
		// isn't stretched.
		RenderTexture tex1 = new RenderTexture(450, 600, 24);
		tex1.name = "CharTex1";
		tex1.Create();
		_curCam.targetTexture = tex1;
		_curCam.aspect = 0.75f;
		_curTex.mainTexture = tex1;

		_nextCam = nextChar.GetComponentInChildren<Camera>();
		_nextGround = nextChar.Find("Ground");
		_nextTex = nextChar.GetComponentInChildren<UITexture>();
		RenderTexture tex2 = new RenderTexture(450, 600, 24);
		tex2.name = "CharTex2";
		tex2.Create();
		_nextCam.targetTexture = tex2;
		_nextCam.aspect = 0.75f;
		_nextTex.mainTexture = tex2;
	}

	void Start()
	{
		// Kept in a field so OnDestroy can check it was set and unregister it.
		_changeHandler = MiracleChangeHandler;

		curWingName.transform.localScale = new Vector3(22, 22, 1);
		nextWingName.transform.localScale = new Vector3(22, 22, 1);
	}

	void OnDestroy()
	{
		// Each unregister is skipped when the handler was never set or the manager or connection
		// is null.
		if (_changeHandler != null)
		{
			if (Assets.Core.Module<MiracleMgr>.Instance != null)
			{
				Assets.Core.Module<MiracleMgr>.Instance.WingMgr.UnregisterEvent(_changeHandler);
			}
		}
		if (GameOnlineManager.MainConnection != null)
		{
			GameOnlineManager.MainConnection.UnregisterMsg((ushort)CmdID.NTF_MIRACLE_WING_UPGRADE, OnMiracleUpgrade);
		}
		// Render textures made in Awake are destroyed here so they don't outlive the view.
		if (_curCam.targetTexture != null)
		{
			Destroy(_curCam.targetTexture);
		}
		if (_nextCam.targetTexture != null)
		{
			Destroy(_nextCam.targetTexture);
		}

	}

	/// <summary>
	/// While a lucky-reset countdown is nonzero, rewrites the reset text every frame with the
	/// remaining time and shows En_label; at zero, RefreshView's text stays.
	/// </summary>
	public void Update()
	{
		float curTime = Time.realtimeSinceStartup;
		int time = Assets.Core.Module<MiracleMgr>.Instance.WingMgr.TimeToResetLucky;
		if (time != 0)
		{
			string colorString = Localization.GetString("miracle_wing_and_pet_TimeColor")+ DRAVEVANHelper.DayTime2String3(time);
			luckyDesc.text = string.Format(Localization.GetString("miracle_wing_lucky_reset"), colorString);
			if (En_label.gameObject.activeSelf == false)
			{
				En_label.gameObject.SetActive(true);
			}
		}
	}


	/// <summary>
	/// Opening clears both preview grounds so RefreshView rebuilds the models, hides succBox and
	/// stops continuous mode before subscribing; closing unsubscribes and clears the grounds.
	/// </summary>
	void OnUIToggle(UIBlock ui)
	{
		if (ui.Opened)
		{
			_instance = this;
			DRAVEVANHelper.ClearChildren(_curGround);
			DRAVEVANHelper.ClearChildren(_nextGround);
			RefreshView();
			succBox.SetActive(false);
			ConUpgrade = false;
			_comsumeHint = Assets.Core.Module<GameSettingModule>.Instance.WingUpgradeConsumeHint;
			Assets.Core.Module<MiracleMgr>.Instance.WingMgr.RegisterEvent(_changeHandler);
			GameOnlineManager.MainConnection.RegisterMsg((ushort)CmdID.NTF_MIRACLE_WING_UPGRADE, OnMiracleUpgrade);
			En_label.gameObject.SetActive(false);
		}
		else
		{
			GameOnlineManager.MainConnection.UnregisterMsg((ushort)CmdID.NTF_MIRACLE_WING_UPGRADE, OnMiracleUpgrade);
			Assets.Core.Module<MiracleMgr>.Instance.WingMgr.UnregisterEvent(_changeHandler);
			DRAVEVANHelper.ClearChildren(_curGround);
			DRAVEVANHelper.ClearChildren(_nextGround);
			_instance = null;
		}
	}

	void RefreshView()
	{
		MiracleWingData wingData = Assets.Core.Module<MiracleMgr>.Instance.WingMgr.WingData;
		// The next tier is the row with ID+1; if either row is null, nothing is refreshed.
		MiracleWingData nextData = wingData == null ? null : Assets.Core.Module<CharacterManager>.Instance.GetMiracleWingData((short)(wingData.ID + 1));
		if (wingData == null || nextData == null)
			return;
		Player player = Assets.Core.Module<CharacterManager>.Instance.MasterPlayer();
		if (player != null)
		{
			GameObject origGo = player.gameObject.transform.FindChild("Appearance").gameObject;
			// A model is cloned only into an empty ground, so repeated refreshes keep the existing
			// preview until OnUIToggle clears it.
			if (_curGround.childCount == 0)
			{
				GameObject go = NGUITools.AddChild(_curGround.gameObject, origGo);
				go.SetActive(true);
				DRAVEVANHelper.SetLayer(go, _curGround.gameObject.layer);
				DRAVEVANHelper.EnableParticle(go, false);
				DRAVEVANHelper.UnlitMaterial(go);
				go.animation.wrapMode = WrapMode.Loop;
				go.animation.Play("stand");
				// The cloned shadow is removed from the preview.
				Transform shadowTf = go.transform.Find("Shadow");
				if (shadowTf != null)
				{
					Destroy(shadowTf.gameObject);
				}
			}
			if (_nextGround.childCount == 0)
			{
				GameObject go = NGUITools.AddChild(_nextGround.gameObject, origGo);
				go.SetActive(true);
				DRAVEVANHelper.SetLayer(go, _nextGround.gameObject.layer);
				DRAVEVANHelper.UnlitMaterial(go);
				go.animation.wrapMode = WrapMode.Loop;
				go.animation.Play("stand");
				Transform shadowTf = go.transform.Find("Shadow");
				if (shadowTf != null)
				{
					Destroy(shadowTf.gameObject);
				}
				// On the next preview, whatever hangs on the v_chibang bone is replaced by the
				// next tier's wing; without that bone the clone keeps its current look.
				Transform wingPoint = DRAVEVANHelper.GetChildRecursively(go, "v_chibang");
				if (wingPoint != null)
				{
					DRAVEVANHelper.ClearChildren(wingPoint);
					Assets.Core.Module<CharacterManager>.Instance.CreateMiracleWing(wingPoint, nextData.ID);
				}
				// Runs after the wing is attached, so the new wing's particles are switched off
				// too.
				DRAVEVANHelper.EnableParticle(go, false);
			}
		}
		int curLvl = Assets.Core.Module<MiracleMgr>.Instance.WingMgr.CurrentWingStar;
		// Current stats are base plus per-star add times the current star, e.g. physicalAtkBase
		// 100, physicalAtkAdd 10 and star 3 give 130; the next tier shows base values only.
		curWingDesc.text = string.Format(Localization.GetString("miracle_prop_string2"), wingData.physicalAtkBase + wingData.physicalAtkAdd * curLvl, wingData.physicalDefBase + wingData.physicalDefAdd * curLvl, wingData.magicAtkBase + wingData.magicAtkAdd * curLvl, wingData.magicDefBase + wingData.magicDefAdd * curLvl, wingData.SkillAtkBase + wingData.SkillAtkAdd * curLvl, wingData.SkillDefBase + wingData.SkillDefAdd * curLvl);
		curWingName.text = wingData.miracleName;
		nextWingDesc.text = string.Format(Localization.GetString("miracle_prop_string2"), nextData.physicalAtkBase, nextData.physicalDefBase, nextData.magicAtkBase, nextData.magicDefBase, nextData.SkillAtkBase, nextData.SkillDefBase);
		nextWingName.text = nextData.miracleName;

		ItemData itemData = Assets.Core.Module<PackObjManager>.Instance.GetItemData((short)wingData.upgradeItemId);
		itemDesc.text = string.Format(Localization.GetString("miracle_wing_upgrade_cost"), wingData.upgradeItemNum);
		UpgradeItemSprite.spriteName = PackObjManager.GetItemIcon(itemData.iconID);
		UITipObject tipObj = UpgradeItemSprite.gameObject.GetComponent<UITipObject>();
		if (tipObj != null)
		{
			tipObj.Text = itemData.name;
			tipObj.Localized = false;
		}
		// Fill is merit/maxLucky as floats, e.g. 45 of 200 gives 0.225, shown as 22.50%; a
		// maxLucky of 0 gives infinity or NaN rather than an exception.
		luckyBar.sliderValue = (float)Assets.Core.Module<MiracleMgr>.Instance.WingMgr.CurrentWingMerit / (float)wingData.maxLucky;
		rationText.text = string.Format("{0:f2}%", luckyBar.sliderValue * 100);

		int time = Assets.Core.Module<MiracleMgr>.Instance.WingMgr.TimeToResetLucky;
		// This static description is written only when no countdown runs, since Update owns
		// luckyDesc otherwise; upgradeResetTime is divided by 3600, e.g. 7200 gives 2.
		if (time == 0)
		{
			luckyDesc.text = string.Format(Localization.GetString("miracle_wing_lucky_desc"), itemData.name, wingData.upgradeResetTime / 3600);
		}
	}

	/// <summary>
	/// Init and Upgrade refresh the view; PreUpgrade and any other reason do nothing.
	/// </summary>
	void MiracleChangeHandler(MiracleChangeReason reason)
	{
		switch (reason)
		{
			case MiracleChangeReason.Init:
			case MiracleChangeReason.Upgrade:
				RefreshView();
				break;
			case MiracleChangeReason.PreUpgrade:
				break;
		}
	}

	/// <summary>
	/// With enough items it sends UpgradeWing(2) and turns the hint back on; otherwise it asks
	/// through a YESNO_CHECK box when the hint is on, or spends gold directly with UpgradeWing(1),
	/// stopping continuous mode if gold is short.
	/// </summary>
	void OnUpgrade()
	{
		MiracleWingData wingData = Assets.Core.Module<MiracleMgr>.Instance.WingMgr.WingData;
		if (wingData == null)
			return;
		int itemCount = Assets.Core.Module<ItemBag>.Instance.GetItemCountByID(wingData.upgradeItemId);
		if (itemCount >= wingData.upgradeItemNum)
		{
			Assets.Core.Module<MiracleMgr>.Instance.WingMgr.UpgradeWing(2);
			_comsumeHint = true;
		}
		else
		{
			ItemData itemData = Assets.Core.Module<PackObjManager>.Instance.GetItemData((short)wingData.upgradeItemId);
			if (_comsumeHint)
				UIMsgCenter.MsgBox(string.Format(Localization.instance.Get("miracle_strengthen_lackitem"), itemData.name, wingData.upgradeGoldNum), UIMsgBox.ButtonType.YESNO_CHECK, OnUpdateByCrystal);
			else
			{
				Player player = Assets.Core.Module<CharacterManager>.Instance.MasterPlayer();
				int gold = (int)player.GetAttribute(CONSTANT.LIFEATT_GOLD);
				if (gold >= wingData.upgradeGoldNum)
					Assets.Core.Module<MiracleMgr>.Instance.WingMgr.UpgradeWing(1);
				else
				{
					UIMsgCenter.ShowLackCrystal();
					ConUpgrade = false;
				}
			}
		}
	}

	/// <summary>
	/// Stopping also cancels a pending OnUpgrade Invoke; starting fires the first upgrade at once,
	/// and later ones come from OnMiracleUpgrade.
	/// </summary>
	void OnConUpgrade()
	{

		bool isHold = ConUpgrade;
		if (isHold)
		{
			ConUpgrade = false;
			CancelInvoke("OnUpgrade");
		}
		else
		{
			ConUpgrade = true;
			OnUpgrade();
		}
	}

	/// <summary>
	/// YES spends gold if there is enough, and ticking the box turns the hint off for later
	/// attempts; NO turns the hint on and stops continuous mode. The hint is saved to game settings
	/// either way.
	/// </summary>
	void OnUpdateByCrystal(UIMsgBox.Result result)
	{
		if (result.ResultID == UIMsgBox.ResultType.YES)
		{
			Player player = Assets.Core.Module<CharacterManager>.Instance.MasterPlayer();
			int gold = (int)player.GetAttribute(CONSTANT.LIFEATT_GOLD);
			MiracleWingData wingData = Assets.Core.Module<MiracleMgr>.Instance.WingMgr.WingData;
			if (wingData != null)
			{
				if (gold >= wingData.upgradeGoldNum)
					Assets.Core.Module<MiracleMgr>.Instance.WingMgr.UpgradeWing(1);
				else
				{
					UIMsgCenter.ShowLackCrystal();
					ConUpgrade = false;
				}
				_comsumeHint = !result.Checked;
			}
		}
		else
		{
			_comsumeHint = true;
			ConUpgrade = false;
		}
		Assets.Core.Module<GameSettingModule>.Instance.WingUpgradeConsumeHint = _comsumeHint;
	}

	/// <summary>
	/// Decodes the server's upgrade result from the raw message buffer.
	/// </summary>
	void OnMiracleUpgrade(ref byte[] data, int msgLen)
	{
		CMD_MIRACLE_WING_UPGRADESC msg = new CMD_MIRACLE_WING_UPGRADESC();
		msg.Decode(ref data, 0, msgLen);

		if (msg.m_bResult == 7)              // MIRACLE_RESULT_SUCC = 7
		{
			succBox.SetActive(true);
			ConUpgrade = false;
		}
		else
		{
			// Any other result schedules the next attempt 0.2 s later while continuous mode is on;
			// OnConUpgrade's CancelInvoke stops the chain.
			if (ConUpgrade)
				Invoke("OnUpgrade", 0.2f);
		}
	}
}
