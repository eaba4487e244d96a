/*
 * Fills a character detail panel with one player's combat attributes. Callers pass a player to
 * Refresh, which remembers it in Player so other panels can tell whose stats are shown, and writes
 * each attribute as invariant-culture text. The component publishes itself through a static
 * Instance between Awake and OnDestroy. Its close handler either returns to the fight view during
 * battle or hides its own UI block.
 */
using System.Globalization;
using Assets.Core;
using UnityEngine;
using CProto;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.CharacterModule;

public class CharactorDetail : MonoBehaviour
{
	#region Public memebers

	public static CharactorDetail Instance;
	public UILabel CombatCapacity;
    public UILabel ActionSpeedValue;
    public UILabel PhysicalAttackValue;
    public UILabel PhysicalDefenceValue;
    public UILabel MagicAttackValue;
    public UILabel MagicDefenceValue;
    public UILabel SkillAttackValue;
    public UILabel SkillDefenceValue;
    public UILabel CriticalHitLevel;
    public UILabel AntiCriticalHitLevel;
    public UILabel BlockLevel;
    public UILabel BlockValue;
    public UILabel AntiBlockLevel;
    public UILabel MissLevel;
    public UILabel AccurateLevel;
    public UILabel CriticalHitValueLevel;
	#endregion

	#region Public properties

	/// <summary>
	/// Holds the last player passed to Refresh, so callers can compare against it and refresh only
	/// when the shown player is theirs.
	/// </summary>
	public Player Player {get;set;}

	#endregion

	#region Public methods

	/// <summary>
	/// Opened this instance.
	/// </summary>
	public bool Opened()
	{
		UIBlock block = GetComponent<UIBlock>();
		
		// Expects a UIBlock on the same object, and throws if there is none.
		return block.Opened;
	}
	
	/// <summary>
	/// Refresh UI and UIEvent
	/// </summary>
	public void Refresh(Player player)
	{
		if (null == player)
		{
			// A null player leaves the labels and the remembered Player unchanged.
			return;
		}
		Player = player;
		
		string lv = Localization.GetString("level");
		
	    
	    // Invariant culture keeps the digits free of locale-specific formatting.
	    CombatCapacity.text = player.GetAttribute(CONSTANT.LIFEATT_COMBATCAPACITY).ToString(CultureInfo.InvariantCulture);
        ActionSpeedValue.text = player.GetAttribute(CONSTANT.LIFEATT_ATCION_SPEED).ToString(CultureInfo.InvariantCulture);
        PhysicalAttackValue.text = player.GetAttribute(CONSTANT.LIFEATT_PHYATT).ToString(CultureInfo.InvariantCulture);
        PhysicalDefenceValue.text = player.GetAttribute(CONSTANT.LIFEATT_PHYDEF).ToString(CultureInfo.InvariantCulture);
        MagicAttackValue.text = player.GetAttribute(CONSTANT.LIFEATT_MAGICATT).ToString(CultureInfo.InvariantCulture);
        MagicDefenceValue.text = player.GetAttribute(CONSTANT.LIFEATT_MAGICDEF).ToString(CultureInfo.InvariantCulture);
        SkillAttackValue.text = player.GetAttribute(CONSTANT.LIFEATT_SKILLATT).ToString(CultureInfo.InvariantCulture);
        SkillDefenceValue.text = player.GetAttribute(CONSTANT.LIFEATT_SKILLDEF).ToString(CultureInfo.InvariantCulture);
        CriticalHitLevel.text = player.GetAttribute(CONSTANT.LIFEATT_CRIHIT_LEVEL).ToString(CultureInfo.InvariantCulture);
        AntiCriticalHitLevel.text = player.GetAttribute(CONSTANT.LIFEATT_ACRIHIT_LEVEL).ToString(CultureInfo.InvariantCulture);
        BlockLevel.text = player.GetAttribute(CONSTANT.LIFEATT_BLOCK_LEVEL).ToString(CultureInfo.InvariantCulture);
        BlockValue.text = player.GetAttribute(CONSTANT.LIFEATT_BLOCK_VALUE).ToString(CultureInfo.InvariantCulture);
        AntiBlockLevel.text = player.GetAttribute(CONSTANT.LIFEATT_ABLOCK_LEVEL).ToString(CultureInfo.InvariantCulture);
        MissLevel.text = player.GetAttribute(CONSTANT.LIFEATT_MISS_LEVEL).ToString(CultureInfo.InvariantCulture);
        AccurateLevel.text = player.GetAttribute(CONSTANT.LIFEATT_ACCU_LEVEL).ToString(CultureInfo.InvariantCulture);
        // The raw value is in hundredths of a percent, so 1500 becomes 15 and is shown as "15%"
        // with no decimals.
        CriticalHitValueLevel.text = (player.GetAttribute(CONSTANT.LIFEATT_CRIHIT_VALUE) / 100.0f).ToString("f0") + "%";
        uint criticalHitValueLevel = player.GetAttribute(CONSTANT.LIFEATT_CRIHIT_VALUE);

	}
	#endregion

	#region Private methods

	void Awake()
	{
		Instance = this;
	}
	
	void OnDestroy()
	{
		Instance = null;
	}
	
	
	void OnCloseView()
	{
		// In battle, closing switches to the fight UI and refreshes its battle info instead of
		// hiding this block by its object name.
		if (StateManager.Instance.CurrentStateName == "BattleState")
		{
			MainUI.Instance.ShowUIBlock("FightUI", true);	
			FightView.Instance.RefreshBattleInfo();
		}
		else
		{
			MainUI.Instance.ShowUIBlock(gameObject.name, false);
		}
		
	}
	

	#endregion
}
