/*
 * Drives the equipment forge panel. Reset fills the icon, name, current and next-level stat line,
 * gold and crystal costs and success rate for one EquipObj. OnForgeClick then checks the level and
 * funds before DoForge sends the forge request through EquipManager for the role selected in
 * EquipForge.Instance.RoleList. That list's static Em_Job also picks the stat label for two
 * special base IDs. One-key mode is a loop held in _isOneKey: OneKeyForge turns it on and forges,
 * ForgeSuccess forges again, and ForgeFalse, also run from OnDisable, turns it off. SelectNextItem
 * walks the equip list and then the role cells to the next item still below max forge level.
 */
using System;
using System.Collections.Generic;
using Assets.Core;
using Assets.GameLogic;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.BenefitModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.EquipModule;
using Assets.GameLogic.GameModules.PackModule;
using Assets.GameLogic.GameModules.TeachingModule;
using CProto;
using UnityEngine;
using Assets.Core.Helper;

public class ForgePanel : MonoBehaviour
{
	public UISprite Icon;

	public UILabel EquipName;

	public UISprite Indicatior;

	public UILabel Effect;

	public UILabel AdditionEffect;

	public UILabel SucessRate;

	public UILabel CostGold;

	public UILabel CostCrystal;

	public UICheckbox UseMoney;

	public UIDisableButton ForgeBtn;

	public UIDisableButton OneForgeBtn;

	public GameObject EffectRoot;

	public GameObject EffectPrefab;

	public UILabel CDCount;

	public UILabel ForgeBtnLabel;

	public BoxCollider ForgeBox;

	public UILabel OneKeyForgeLabel;

	/// <summary>
	/// A forge click with uicheckbox_useGold checked goes through a one-time confirmation in
	/// OnForgeClick; with uicheckbox_useMoney checked it forges directly; with neither checked, a
	/// click that passes the level and funds checks does nothing.
	/// </summary>
	public UICheckbox uicheckbox_useGold;

	public UICheckbox uicheckbox_useMoney;

	/// <summary>
	/// True while one-key forging runs; Reset then keeps ForgeBox disabled and shows the stop text
	/// on OneKeyForgeLabel.
	/// </summary>
	private bool _isOneKey;

	/// <summary>
	/// Item on display, set only by Reset; RefreshEquip compares against it by reference.
	/// </summary>
	private EquipObj _equip;

	private bool _notifyUseMoney = true;

	private bool _notifyCoolDown = true;

	/// <summary>
	/// When true, the cost is checked against LIFEATT_GOLD with GetForeCrystal, otherwise against
	/// LIFEATT_COPPER with GetForeMoney; written by both OnUseGold and OnUseCrystal.
	/// </summary>
	private bool _useCrystal;

	/// <summary>
	/// Decremented once per DoForge, so the teaching prompt can appear only from the fifth forge on
	/// this panel: the counts before each call are 5, 4, 3, 2, then 1.
	/// </summary>
	private short promptCount = 5;

	/// <summary>
	/// Cleared when the player ticks the check box in the gold confirmation, after which gold
	/// forges skip that dialog.
	/// </summary>
	private bool bool_useGold = true;

	public bool IsOneKey
	{
		get
		{
			return _isOneKey;
		}
		set
		{
			_isOneKey = value;
		}
	}

	private void Start()
	{
		bool_useGold = true;
		EquipName.transform.localScale = new Vector3(22f, 22f, 1f);
	}

	/// <summary>
	/// Fills the whole panel for one item, reactivating it if hidden. The stat line comes from the
	/// first rule that matches, in source order. Base IDs 360 and 353 with attack use a label
	/// picked by RoleList.Em_Job. Otherwise the first positive value among attack, skillAttack,
	/// actionSpeed, physicalDef, magicDef, skillDef, HP, accurate and dodge is shown. If none is
	/// positive, Effect and AdditionEffect keep their previous text.
	/// </summary>
	public void Reset(EquipObj equip)
	{
		_equip = equip;
		if (!gameObject.active)
		{
			gameObject.SetActiveRecursively(true);
		}
		Icon.spriteName = PackObjManager.GetItemIcon(equip.Data.iconID);
		EquipName.color = GameDefines.QualityTextColor(equip.Data.quality);
		EquipName.text = equip.Data.name;
		// The level is appended after the quality-colored name with its own inline color tag.
		EquipName.text += "    [D7CA00]Lv. " + equip.Level;
		if (equip.BaseID == 360 && equip.EquipBaseData.attack > 0)
		{
			if (RoleList.Em_Job == RoleList.MASTERJOB.MT)
			{
				// The shown value is base + levelPlus × Level, and the next-level line uses Level
				// + 1. Example: attack 50, levelPlus 8, Level 3 gives +74 now and +82 next.
				Effect.text = Localization.GetString("equip_effectcur") + Localization.GetString("tips_attack") + "+" + (equip.EquipBaseData.attack + equip.EquipBaseData.levelPlus * equip.Level);
				if (equip.Level >= equip.EquipBaseData.maxForgeLevel)
				{
					AdditionEffect.text = Localization.GetString("equip_maxlevel");
				}
				else
				{
					AdditionEffect.text = Localization.GetString("equip_effectadd") + "[E05C1D]" + Localization.GetString("tips_attack") + "+" + (equip.EquipBaseData.attack + equip.EquipBaseData.levelPlus * (equip.Level + 1));
				}
			}
			else if (RoleList.Em_Job == RoleList.MASTERJOB.MAGIC)
			{
				Effect.text = Localization.GetString("equip_effectcur") + Localization.GetString("tips_MATK") + "+" + (equip.EquipBaseData.attack + equip.EquipBaseData.levelPlus * equip.Level);
				if (equip.Level >= equip.EquipBaseData.maxForgeLevel)
				{
					AdditionEffect.text = Localization.GetString("equip_maxlevel");
				}
				else
				{
					AdditionEffect.text = Localization.GetString("equip_effectadd") + "[E05C1D]" + Localization.GetString("tips_MATK") + "+" + (equip.EquipBaseData.attack + equip.EquipBaseData.levelPlus * (equip.Level + 1));
				}
			}
			else if (RoleList.Em_Job == RoleList.MASTERJOB.BAG)
			{
				// For the bag job, a line break comes before the combined attack/magic label.
				Effect.text = Localization.GetString("equip_effectcur") + "\n" + Localization.GetString("tips_AttackMATK") + "+" + (equip.EquipBaseData.attack + equip.EquipBaseData.levelPlus * equip.Level);
				if (equip.Level >= equip.EquipBaseData.maxForgeLevel)
				{
					AdditionEffect.text = Localization.GetString("equip_maxlevel");
				}
				else
				{
					AdditionEffect.text = Localization.GetString("equip_effectadd") + "[E05C1D]" + Localization.GetString("tips_AttackMATK") + "+" + (equip.EquipBaseData.attack + equip.EquipBaseData.levelPlus * (equip.Level + 1));
				}
			}
		}
		else if (equip.BaseID == 353 && equip.EquipBaseData.attack > 0)
		{
			if (RoleList.Em_Job == RoleList.MASTERJOB.MT)
			{
				Effect.text = Localization.GetString("equip_effectcur") + Localization.GetString("tips_attack") + "+" + (equip.EquipBaseData.attack + equip.EquipBaseData.levelPlus * equip.Level);
				if (equip.Level >= equip.EquipBaseData.maxForgeLevel)
				{
					AdditionEffect.text = Localization.GetString("equip_maxlevel");
				}
				else
				{
					AdditionEffect.text = Localization.GetString("equip_effectadd") + "[E05C1D]" + Localization.GetString("tips_attack") + "+" + (equip.EquipBaseData.attack + equip.EquipBaseData.levelPlus * (equip.Level + 1));
				}
			}
			else if (RoleList.Em_Job == RoleList.MASTERJOB.MAGIC)
			{
				Effect.text = Localization.GetString("equip_effectcur") + Localization.GetString("tips_MATK") + "+" + (equip.EquipBaseData.attack + equip.EquipBaseData.levelPlus * equip.Level);
				if (equip.Level >= equip.EquipBaseData.maxForgeLevel)
				{
					AdditionEffect.text = Localization.GetString("equip_maxlevel");
				}
				else
				{
					AdditionEffect.text = Localization.GetString("equip_effectadd") + "[E05C1D]" + Localization.GetString("tips_MATK") + "+" + (equip.EquipBaseData.attack + equip.EquipBaseData.levelPlus * (equip.Level + 1));
				}
			}
			else if (RoleList.Em_Job == RoleList.MASTERJOB.BAG)
			{
				Effect.text = Localization.GetString("equip_effectcur") + "\n" + Localization.GetString("tips_AttackMATK") + "+" + (equip.EquipBaseData.attack + equip.EquipBaseData.levelPlus * equip.Level);
				if (equip.Level >= equip.EquipBaseData.maxForgeLevel)
				{
					AdditionEffect.text = Localization.GetString("equip_maxlevel");
				}
				else
				{
					AdditionEffect.text = Localization.GetString("equip_effectadd") + "[E05C1D]" + Localization.GetString("tips_AttackMATK") + "+" + (equip.EquipBaseData.attack + equip.EquipBaseData.levelPlus * (equip.Level + 1));
				}
			}
		}
		else if (equip.EquipBaseData.attack > 0)
		{
			Effect.text = Localization.GetString("equip_effectcur") + Localization.GetString("tips_attack") + "+" + (equip.EquipBaseData.attack + equip.EquipBaseData.levelPlus * equip.Level);
			if (equip.Level >= equip.EquipBaseData.maxForgeLevel)
			{
				AdditionEffect.text = Localization.GetString("equip_maxlevel");
			}
			else
			{
				AdditionEffect.text = Localization.GetString("equip_effectadd") + "[E05C1D]" + Localization.GetString("tips_attack") + "+" + (equip.EquipBaseData.attack + equip.EquipBaseData.levelPlus * (equip.Level + 1));
			}
		}
		else if (equip.EquipBaseData.skillAttack > 0)
		{
			Effect.text = Localization.GetString("equip_effectcur") + Localization.GetString("role_skillAttack_short") + "+" + (equip.EquipBaseData.skillAttack + equip.EquipBaseData.levelPlus * equip.Level);
			if (equip.Level >= equip.EquipBaseData.maxForgeLevel)
			{
				AdditionEffect.text = Localization.GetString("equip_maxlevel");
			}
			else
			{
				AdditionEffect.text = Localization.GetString("equip_effectadd") + "[E05C1D]" + Localization.GetString("role_skillAttack_short") + "+" + (equip.EquipBaseData.skillAttack + equip.EquipBaseData.levelPlus * (equip.Level + 1));
			}
		}
		else if (equip.EquipBaseData.actionSpeed > 0)
		{
			Effect.text = Localization.GetString("equip_effectcur") + Localization.GetString("role_actionSpeed") + "+" + (equip.EquipBaseData.actionSpeed + equip.EquipBaseData.levelPlus * equip.Level);
			if (equip.Level >= equip.EquipBaseData.maxForgeLevel)
			{
				AdditionEffect.text = Localization.GetString("equip_maxlevel");
			}
			else
			{
				AdditionEffect.text = Localization.GetString("equip_effectadd") + "[E05C1D]" + Localization.GetString("role_actionSpeed") + "+" + (equip.EquipBaseData.levelPlus * (equip.Level + 1) + equip.EquipBaseData.actionSpeed);
			}
		}
		else if (equip.EquipBaseData.physicalDef > 0)
		{
			Effect.text = Localization.GetString("equip_effectcur") + Localization.GetString("role_physicDef_short") + "+" + (equip.EquipBaseData.physicalDef + equip.EquipBaseData.levelPlus * equip.Level);
			if (equip.Level >= equip.EquipBaseData.maxForgeLevel)
			{
				AdditionEffect.text = Localization.GetString("equip_maxlevel");
			}
			else
			{
				AdditionEffect.text = Localization.GetString("equip_effectadd") + "[E05C1D]" + Localization.GetString("role_physicDef_short") + "+" + (equip.EquipBaseData.physicalDef + equip.EquipBaseData.levelPlus * (equip.Level + 1));
			}
		}
		else if (equip.EquipBaseData.magicDef > 0)
		{
			Effect.text = Localization.GetString("equip_effectcur") + Localization.GetString("role_magicDef_short") + "+" + (equip.EquipBaseData.magicDef + equip.EquipBaseData.levelPlus * equip.Level);
			if (equip.Level >= equip.EquipBaseData.maxForgeLevel)
			{
				AdditionEffect.text = Localization.GetString("equip_maxlevel");
			}
			else
			{
				AdditionEffect.text = Localization.GetString("equip_effectadd") + "[E05C1D]" + Localization.GetString("role_magicDef_short") + "+" + (equip.EquipBaseData.magicDef + equip.EquipBaseData.levelPlus * (equip.Level + 1));
			}
		}
		else if (equip.EquipBaseData.skillDef > 0)
		{
			Effect.text = Localization.GetString("equip_effectcur") + Localization.GetString("role_skillDef_short") + "+" + (equip.EquipBaseData.skillDef + equip.EquipBaseData.levelPlus * equip.Level);
			if (equip.Level >= equip.EquipBaseData.maxForgeLevel)
			{
				AdditionEffect.text = Localization.GetString("equip_maxlevel");
			}
			else
			{
				AdditionEffect.text = Localization.GetString("equip_effectadd") + "[E05C1D]" + Localization.GetString("role_skillDef_short") + "+" + (equip.EquipBaseData.skillDef + equip.EquipBaseData.levelPlus * (equip.Level + 1));
			}
		}
		else if (equip.EquipBaseData.HP > 0)
		{
			Effect.text = Localization.GetString("equip_effectcur") + Localization.GetString("role_life") + "+" + (equip.EquipBaseData.HP + equip.EquipBaseData.levelPlus * equip.Level);
			if (equip.Level >= equip.EquipBaseData.maxForgeLevel)
			{
				AdditionEffect.text = Localization.GetString("equip_maxlevel");
			}
			else
			{
				AdditionEffect.text = Localization.GetString("equip_effectadd") + "[E05C1D]" + Localization.GetString("role_life") + "+" + (equip.EquipBaseData.HP + equip.EquipBaseData.levelPlus * (equip.Level + 1));
			}
		}
		else if (equip.EquipBaseData.accurate > 0)
		{
			// Accuracy and dodge are stored in tenths. Example: accurate 25, levelPlus 5, Level 2
			// shows 2.5 + 1 = 3.5.
			Effect.text = Localization.GetString("equip_effectcur") + Localization.GetString("role_accurate") + "+" + ((float)equip.EquipBaseData.accurate / 10f + (float)(equip.EquipBaseData.levelPlus * equip.Level) / 10f);
			if (equip.Level >= equip.EquipBaseData.maxForgeLevel)
			{
				AdditionEffect.text = Localization.GetString("equip_maxlevel");
			}
			else
			{
				AdditionEffect.text = Localization.GetString("equip_effectadd") + "[E05C1D]" + Localization.GetString("role_accurate") + "+" + ((float)equip.EquipBaseData.accurate / 10f + (float)(equip.EquipBaseData.levelPlus * (equip.Level + 1)) / 10f);
			}
		}
		else if (equip.EquipBaseData.dodge > 0)
		{
			Effect.text = Localization.GetString("equip_effectcur") + Localization.GetString("role_dodge") + "+" + ((float)equip.EquipBaseData.dodge / 10f + (float)(equip.EquipBaseData.levelPlus * equip.Level) / 10f);
			if (equip.Level >= equip.EquipBaseData.maxForgeLevel)
			{
				AdditionEffect.text = Localization.GetString("equip_maxlevel");
			}
			else
			{
				AdditionEffect.text = Localization.GetString("equip_effectadd") + "[E05C1D]" + Localization.GetString("role_dodge") + "+" + ((float)equip.EquipBaseData.dodge / 10f + (float)(equip.EquipBaseData.levelPlus * (equip.Level + 1)) / 10f);
			}
		}
		// The arrow indicator shows only while another forge level is possible.
		Indicatior.enabled = equip.Level < equip.EquipBaseData.maxForgeLevel;
		Player player = CharacterManager.Instance.MasterPlayer();
		// Costs depend on the current level and the rank. Each label turns red when the matching
		// attribute is below the cost: copper for the gold cost, gold for the crystal cost. The
		// uint cast feeds the shortened display text.
		int foreMoney = EquipManager.Instance.GetForeMoney(equip.Level, (byte)equip.EquipBaseData.rank);
		CostGold.text = DRAVEVANHelper.ShortenNumberString((uint)foreMoney);
		CostGold.color = ((long)player.GetAttribute(CONSTANT.LIFEATT_COPPER) >= foreMoney) ? Color.white : Color.red;
		int foreCrystal = EquipManager.Instance.GetForeCrystal(equip.Level, (byte)equip.EquipBaseData.rank);
		CostCrystal.text = DRAVEVANHelper.ShortenNumberString((uint)foreCrystal);
		CostCrystal.color = ((long)player.GetAttribute(CONSTANT.LIFEATT_GOLD) >= foreCrystal) ? Color.white : Color.red;
		RefreshSucessRate();
		// At max level both buttons are disabled, the forge button with the max-level text.
		// Otherwise both are enabled, but ForgeBox stays disabled while one-key mode runs, as
		// OneKeyForge left it.
		if (_equip.Level >= _equip.EquipBaseData.maxForgeLevel)
		{
			ForgeBtn.EnableButton(false, Localization.GetString("equip_maxlevel"));
			OneForgeBtn.EnableButton(false, null);
		}
		else
		{
			ForgeBtn.EnableButton(true, null);
			OneForgeBtn.EnableButton(true, null);
			if (_isOneKey)
			{
				ForgeBox.enabled = false;
			}
		}
		if (_isOneKey)
		{
			OneKeyForgeLabel.text = Localization.GetString("equip_forge_stoponekey");
		}
		else
		{
			OneKeyForgeLabel.text = Localization.GetString("equip_forge_onekey");
		}
	}

	/// <summary>
	/// The natural rate is floor(115 − Level × BaseForgeSuccessRate / 100), clamped to 0..100; for
	/// example Level 5 with a rate of 1000 gives 115 − 50 = 65%. With UseMoney checked the label
	/// reads 100%. If the natural rate already reaches 100, the box is also unchecked, so the next
	/// refresh shows the natural value.
	/// </summary>
	private void RefreshSucessRate()
	{
		if (_equip == null)
		{
			SucessRate.text = string.Empty;
			return;
		}
		int num = (int)Mathf.Floor(115f - (float)_equip.Level * GameDefines.CSConfig.BaseForgeSuccessRate / 100f);
		num = Mathf.Clamp(num, 0, 100);
		if (UseMoney.isChecked)
		{
			SucessRate.text = "100%";
			if (num >= 100)
			{
				UseMoney.isChecked = false;
			}
		}
		else if (_equip != null)
		{
			SucessRate.text = num + "%";
		}
	}

	/// <summary>
	/// A YES answer toggles the Recharge UI block.
	/// </summary>
	private void EnchargeMoney(UIMsgBox.Result result)
	{
		if (result.ResultID == UIMsgBox.ResultType.YES)
		{
			MainUI.Instance.ToggleUIBlock("Recharge");
		}
	}

	/// <summary>
	/// Checks run in order, and the first failing one ends the click: max level, then copper when
	/// paying with gold, then the gold attribute when paying with crystal. Every failure first
	/// calls ForgeFalse, which ends a running one-key loop, before the warning or dialog. Only
	/// after all checks pass do the two checkboxes choose between confirmation and an immediate
	/// forge.
	/// </summary>
	private void OnForgeClick()
	{
		Player player = CharacterManager.Instance.MasterPlayer();
		if (_equip.Level >= _equip.EquipBaseData.maxForgeLevel)
		{
			ForgeFalse();
			UIMsgCenter.Warning(Localization.GetString("equip_maxlevel"));
		}
		else if (!_useCrystal && (long)player.GetAttribute(CONSTANT.LIFEATT_COPPER) < EquipManager.Instance.GetForeMoney(_equip.Level, (byte)_equip.EquipBaseData.rank))
		{
			ForgeFalse();
			// With welfare closed the player gets only a warning; with it open, YES in the box
			// opens the welfare box through OnNoGold.
			if (BenefitModule.Instance.CheckWelfareOpen())
			{
				UIMsgCenter.MsgBox(Localization.GetString("equip_forge_nogold"), UIMsgBox.ButtonType.YESNO, OnNoGold, null, Localization.GetString("equip_forge_welfare"));
			}
			else
			{
				UIMsgCenter.Warning(Localization.GetString("equip_forge_nogold_notify"));
			}
		}
		else if (_useCrystal && (long)player.GetAttribute(CONSTANT.LIFEATT_GOLD) < EquipManager.Instance.GetForeCrystal(_equip.Level, (byte)_equip.EquipBaseData.rank))
		{
			ForgeFalse();
			UIMsgCenter.MsgBox(Localization.GetString("equip_forge_nocrystal"), UIMsgBox.ButtonType.YESNO, OnNoCrystal, null, Localization.GetString("equip_forge_buy"));
		}
		else if (uicheckbox_useGold.isChecked)
		{
			// The first gold forge asks for confirmation; ticking that dialog's box clears
			// bool_useGold in OnConfirmGold.
			if (bool_useGold)
			{
				UIMsgCenter.MsgBox(Localization.GetString("lottery_cost_crystal"), UIMsgBox.ButtonType.YESNO_CHECK, OnConfirmGold);
			}
			else
			{
				DoForge();
			}
		}
		else if (uicheckbox_useMoney.isChecked)
		{
			DoForge();
		}
	}

	/// <summary>
	/// Sends the forge request with the selected role's ID, whether a character rather than the bag
	/// is selected, the item's Pos and the payment flag. The panel's labels are not updated here.
	/// </summary>
	private void DoForge()
	{
		EquipManager.Instance.ForgeEquip(EquipForge.Instance.RoleList.GetSelectedRoleID(), EquipForge.Instance.RoleList.SelectedRole(), _equip.Pos, _useCrystal);
		TeachingManager instance = TeachingManager.Instance;
		// While the teaching step is the forge step and promptCount is at most 1, points a
		// horizontal prompt at the btn_Close child of EquipForge with the teach_close text.
		if (instance.Prompt == PromptType._forge && promptCount <= 1)
		{
			GameObject go = EquipForge.Instance.gameObject;
			if (go != null)
			{
				instance.UpdatePrompt();
				Transform childRecursively = DRAVEVANHelper.GetChildRecursively(go, "btn_Close");
				instance.showHorizonPrompt(childRecursively.gameObject, 130, showMode._left, 0, ArrowLocation.noSpecify);
				instance.setHorizonText(Localization.GetString("teach_close"));
			}
		}
		promptCount -= 1;
	}

	/// <summary>
	/// Toggles one-key mode. Turning it on disables ForgeBox and forges at once. Each ForgeSuccess
	/// then forges again, until a check in OnForgeClick fails and ForgeFalse toggles back here, or
	/// until the panel is disabled.
	/// </summary>
	private void OneKeyForge()
	{
		_isOneKey = !_isOneKey;
		if (_isOneKey)
		{
			OneKeyForgeLabel.text = Localization.GetString("equip_forge_stoponekey");
			ForgeBox.enabled = false;
			OnForgeClick();
		}
		else
		{
			ForgeBox.enabled = true;
			OneKeyForgeLabel.text = Localization.GetString("equip_forge_onekey");
		}
	}

	/// <summary>
	/// The gold and crystal toggles both write the same payment flag, so whichever fires last
	/// decides it.
	/// </summary>
	private void OnUseGold(bool useGold)
	{
		_useCrystal = !useGold;
	}

	private void OnUseCrystal(bool useCrystal)
	{
		_useCrystal = useCrystal;
	}

	/// <summary>
	/// Refuses the guaranteed option when the unclamped natural rate is already 100 or more (Level
	/// 0 gives 115), then refreshes the rate label either way.
	/// </summary>
	private void OnUseMoney()
	{
		if (UseMoney.isChecked)
		{
			int num = (int)Mathf.Floor(115f - (float)_equip.Level * GameDefines.CSConfig.BaseForgeSuccessRate / 100f);
			if (num >= 100)
			{
				UIMsgCenter.MsgBox(Localization.GetString("equip_dont_use_money"), UIMsgBox.ButtonType.OK, base.gameObject);
				UseMoney.isChecked = false;
			}
		}
		RefreshSucessRate();
	}

	/// <summary>
	/// YES forges; ticking the box also clears _notifyUseMoney.
	/// </summary>
	private void OnEnsureForge(UIMsgBox.Result result)
	{
		if (result.ResultID == UIMsgBox.ResultType.YES)
		{
			if (result.Checked)
			{
				_notifyUseMoney = false;
			}
			DoForge();
		}
	}

	/// <summary>
	/// The comparison is by reference, so only a refresh for the item on display redraws the panel.
	/// </summary>
	public void RefreshEquip(EquipObj equip)
	{
		if (_equip == equip)
		{
			Reset(equip);
		}
	}

	/// <summary>
	/// Hides the panel; _equip keeps its value.
	/// </summary>
	public void Clear()
	{
		if (gameObject.active)
		{
			gameObject.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Destroy is deferred to the end of the frame, so each child is detached first. Without that,
	/// childCount would not drop and the loop would never end.
	/// </summary>
	private void OnEnable()
	{
		while (EffectRoot.transform.childCount > 0)
		{
			GameObject gameObject = EffectRoot.transform.GetChild(0).gameObject;
			gameObject.transform.parent = null;
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	/// <summary>
	/// In one-key mode forging continues by rerunning every check in OnForgeClick; outside that
	/// mode nothing happens.
	/// </summary>
	public void ForgeSuccess()
	{
		if (_isOneKey)
		{
			OnForgeClick();
		}
	}

	/// <summary>
	/// Ends one-key mode by toggling it off; does nothing when it is already off.
	/// </summary>
	public void ForgeFalse()
	{
		if (_isOneKey)
		{
			OneKeyForge();
		}
	}

	/// <summary>
	/// Instantiates EffectPrefab under EffectRoot on the panel's layer, with zero local position
	/// and unit scale. OnEnable removes any children still under EffectRoot. Exceptions are logged,
	/// not rethrown.
	/// </summary>
	public void ShowEffect()
	{
		try
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(EffectPrefab) as GameObject;
			if (EffectRoot != null && gameObject != null)
			{
				gameObject.transform.parent = EffectRoot.transform;
				DRAVEVANHelper.SetLayer(gameObject, base.gameObject.layer);
				gameObject.transform.localPosition = Vector3.zero;
				gameObject.transform.localScale = Vector3.one;
			}
		}
		catch (Exception ex)
		{
			Debug.Log(ex.ToString());
		}
	}

	/// <summary>
	/// YES forges; ticking the box stops this confirmation for later clicks.
	/// </summary>
	private void OnConfirmGold(UIMsgBox.Result result)
	{
		if (result.ResultID == UIMsgBox.ResultType.YES)
		{
			if (result.Checked)
			{
				bool_useGold = false;
			}
			DoForge();
		}
	}

	private void OnNoGold(UIMsgBox.Result result)
	{
		if (result.ResultID == UIMsgBox.ResultType.YES)
		{
			BenefitModule.Instance.OpenWelfareBox();
		}
	}

	private void OnNoCrystal(UIMsgBox.Result result)
	{
		if (result.ResultID == UIMsgBox.ResultType.YES)
		{
			MainUI.Instance.ShowUIBlock("Recharge", true);
		}
	}

	/// <summary>
	/// Reads _equip, so it relies on Reset having been called.
	/// </summary>
	public bool IsMaxForgeLevel()
	{
		return IsMaxForgeLevel(_equip);
	}

	/// <summary>
	/// The same max-level test used by Reset and OnForgeClick.
	/// </summary>
	private bool IsMaxForgeLevel(EquipObj equip)
	{
		if (equip.Level >= equip.EquipBaseData.maxForgeLevel)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Searches the current equip list for an item below max level, starting just after the item on
	/// display, or from the top if it is not in the list. If none is found, it tries role cells
	/// SelectedIndex + 1 up to CellCount in turn, and stops at the first that yields an item. An
	/// index past the bag cell simply returns false.
	/// </summary>
	public void SelectNextItem()
	{
		Transform transform = EquipForge.Instance.EquipList.transform;
		int num = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			EquipItem component = transform.GetChild(i).GetComponent<EquipItem>();
			if (component.Equip == _equip)
			{
				num = i + 1;
				break;
			}
		}
		for (; num < transform.childCount; num++)
		{
			EquipItem component2 = transform.GetChild(num).GetComponent<EquipItem>();
			if (!IsMaxForgeLevel(component2.Equip))
			{
				component2.Select(true);
				break;
			}
		}
		// num is below childCount only when the loop above broke on a selection.
		if (num < transform.childCount)
		{
			return;
		}
		int num2 = EquipForge.Instance.RoleList.SelectedIndex;
		int cellCount = EquipForge.Instance.RoleList.CellTable.CellCount;
		while (num2 < cellCount)
		{
			num2++;
			if (SelectNextRoleItem(num2))
			{
				break;
			}
		}
	}

	/// <summary>
	/// Indexes below Players.Count are characters, searched through their worn items. An index
	/// equal to Players.Count is the bag cell, which RoleList places last. Any higher index returns
	/// false.
	/// </summary>
	private bool SelectNextRoleItem(int roleIdx)
	{
		List<Player> players = EquipForge.Instance.RoleList.Players;
		PackObjContainer bagContainer = EquipForge.Instance.RoleList.BagContainer;
		if (roleIdx < players.Count)
		{
			PackObjContainer wearContainer = players[roleIdx].WearContainer;
			int firstEquipNotForgeMax = GetFirstEquipNotForgeMax(wearContainer);
			if (firstEquipNotForgeMax != -1)
			{
				SelectForgeItem(roleIdx, firstEquipNotForgeMax);
				return true;
			}
		}
		else
		{
			if (roleIdx != players.Count || bagContainer == null)
			{
				return false;
			}
			int firstEquipNotForgeMax2 = GetFirstEquipNotForgeMax(bagContainer);
			if (firstEquipNotForgeMax2 != -1)
			{
				SelectForgeItem(roleIdx, firstEquipNotForgeMax2);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Moves the role selection to roleIdx, then selects the equipIdx-th child of EquipList, and
	/// finally toggles one-key mode through OneKeyForge.
	/// </summary>
	private void SelectForgeItem(int roleIdx, int equipIdx)
	{
		IconCell cell = EquipForge.Instance.RoleList.CellTable.GetCell(roleIdx);
		if ((bool)IconCell.SelectedCell)
		{
			IconCell.SelectedCell.Select(false);
		}
		cell.Select(true);
		Transform transform = EquipForge.Instance.EquipList.transform;
		Transform child = transform.GetChild(equipIdx);
		EquipItem component = child.GetComponent<EquipItem>();
		component.Select(true);
		OneKeyForge();
	}

	/// <summary>
	/// Returns the position of the first below-max item, counting only occupied EquipObj slots
	/// rather than the raw slot index. Example: slots [empty, maxed, forgeable] give 1. Returns -1
	/// when every item is maxed or there are none.
	/// </summary>
	private int GetFirstEquipNotForgeMax(PackObjContainer container)
	{
		int num = -1;
		for (int i = 0; i < container.Capacity; i++)
		{
			EquipObj equipObj = container.GetObject(i) as EquipObj;
			if (!(equipObj == null))
			{
				num++;
				if (!IsMaxForgeLevel(equipObj))
				{
					return num;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Disabling the panel stops a running one-key loop.
	/// </summary>
	private void OnDisable()
	{
		ForgeFalse();
	}
}
