/*
 * One row of the delayed-reward window. Reset looks up the reward config and activity data by the
 * entry's base id and writes the name, time range, reward lines and crystal cost. From the entry's
 * state and claim flag it picks the status text and whether the perfect button is enabled.
 * CanGetReward mirrors that button, and DelayedRewardView reads it to enable its free button.
 * Clicking the perfect button checks the player's gold attribute against the cost before asking
 * the activity manager for the reward.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.ActivityModule;
using Assets.Core;
using Assets.GameLogic.GameModules.PackModule;
using Assets.GameLogic.GameModules.CharacterModule;
using CProto;
using Assets.GameLogic.Data;

public class DelayedRewardActivityItem : MonoBehaviour 
{
	public UISprite ActivityIcon;
	public UILabel ActivityName;
	public UILabel Title;
	public UILabel ActivityStatus;
	public UILabel[] Rewards;
	public UISprite CostCrystalIcon;
	public UILabel CostCrystalCnt;
	public UILabel RewardStatus;
	public UIDisableButton PerfectBtn;

	private bool _canGetReward = false;
	public bool CanGetReward
	{
		get { return _canGetReward; }
	}

	private int _activityID;
	private int _crystalCost;

	public void Reset(ActivityRewardRecoveryInfo info)
	{
		ActivityDelayedRewardData config = Module<ActivityManager>.Instance.GetDelayedRewardDataByActivityID((int)info.m_BaseID);
		ActivityData data1 = Module<ActivityManager>.Instance.GetActivityDataByID((short)info.m_BaseID);
		_activityID = (int)info.m_BaseID;
		_crystalCost = config.costCrystalCnt;

		// State 2 means ended, 0 not started and 1 running, as the status texts below show.
		bool actFinished = info.m_cState == 2;
		// Any nonzero value counts as claimed; 1 and 2 pick different status texts.
		bool gotten = info.m_cHasGot != 0;

		ActivityIcon.spriteName = data1.activityIcon;
		ActivityName.text = data1.activityName;

		Title.text = data1.activityName + "(" + ConvertTime(info.m_dwStartTime) + " - " + ConvertTime(info.m_dwEndTime) + ")";

		// Reward lines fill slots in the order coin, exp, star, item 1, item 2, skipping zero
		// entries. With coin 0 and exp 500, the exp line lands in Rewards[0].
		int index = 0;
		if(config.perfectRewardCoin != 0)
		{
			Rewards[index++].text = Localization.GetString("activity_delayedreward_coin") + "*" + config.perfectRewardCoin;
		}
		if(config.perfectRewardExp != 0)
		{
			Rewards[index++].text = Localization.GetString("activity_delayedreward_exp") + "*" + config.perfectRewardExp;
		}
		if(config.perfectRewardStar != 0)
		{
			Rewards[index++].text = Localization.GetString("activity_delayedreward_star") + "*" + config.perfectRewardStar;
		}
		if(config.perfectRewardItemID1 != 0)
		{
			ItemData data = Module<PackObjManager>.Instance.GetItemData((short)config.perfectRewardItemID1);
			// An item id with no item data adds no line.
			if(data != null)
			{
				Rewards[index++].text = data.name + "*" + config.perfectRewardItemCnt1;
			}
		}
		if (config.perfectRewardItemID2 != 0)
		{
			ItemData data = Module<PackObjManager>.Instance.GetItemData((short)config.perfectRewardItemID2);
			if (data != null)
			{
				Rewards[index++].text = data.name + "*" + config.perfectRewardItemCnt2;
			}
		}
		// Leftover slots are blanked so text from an earlier Reset does not remain.
		for(; index < Rewards.Length; index++)
		{
			Rewards[index].text = string.Empty;
		}

		CostCrystalCnt.text = _crystalCost.ToString();

		// Before the activity ends, the cost shows but the button stays disabled. After it ends,
		// the button is enabled only if nothing was claimed.
		if(!actFinished)
		{
			CostCrystalIcon.enabled = true;
			CostCrystalCnt.enabled = true;
			RewardStatus.enabled = false;

			PerfectBtn.EnableButton(false, null);
		}
		else if(actFinished)
		{
			if (gotten)
			{
				CostCrystalIcon.enabled = false;
				CostCrystalCnt.enabled = false;
				RewardStatus.enabled = true;

				PerfectBtn.EnableButton(false, null);

				if(info.m_cHasGot == 2)
				{
					RewardStatus.text = Localization.GetString("activity_delayedreward_joined");
				}
				else if(info.m_cHasGot == 1)
				{
					RewardStatus.text = Localization.GetString("activity_delayedreward_gotten");
				}
			}
			else
			{
				CostCrystalIcon.enabled = true;
				CostCrystalCnt.enabled = true;
				RewardStatus.enabled = false;

				PerfectBtn.EnableButton(true, null);
			}
		}

		if(info.m_cState == 2)
		{
			ActivityStatus.text = Localization.GetString("activity_delayedreward_ended");
		}
		else if(info.m_cState == 0)
		{
			ActivityStatus.text = Localization.GetString("activity_delayedreward_notstart");
		}
		else if(info.m_cState == 1)
		{
			ActivityStatus.text = Localization.GetString("activity_delayedreward_running");
		}

		// Read back from the button so CanGetReward matches what the button shows.
		_canGetReward = PerfectBtn.Enabled;
	}

	private string ConvertTime(uint time)
	{
		// Time is packed as hour*100+minute: 1930 gives "19:30", and 0 gives "00:00".
		uint hour = time / 100;
		uint min = time % 100;
		return (hour == 0 ? "00" : hour.ToString()) + ":" + (min == 0 ? "00" : min.ToString());
	}

	private void OnPerfectClick()
	{ 
		// The cost is compared against the LIFEATT_GOLD attribute.
		uint playerCrystal = Module<CharacterManager>.Instance.MasterPlayer().GetAttribute(CONSTANT.LIFEATT_GOLD);

		if (playerCrystal < _crystalCost)
		{
			UIMsgCenter.ShowLackCrystal();
		}
		else
		{
			Module<ActivityManager>.Instance.RequestDelayedReward(_activityID, true);
		}
	}

	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
}
