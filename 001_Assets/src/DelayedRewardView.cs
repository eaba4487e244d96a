/*
 * Runs the delayed-reward window. While it is open, each list-change event rebuilds the rows, the
 * free button is enabled when any row can still claim, and the tip labels are stacked vertically.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.ActivityModule;
using Assets.Core;
using CProto;

public class DelayedRewardView : MonoBehaviour 
{
	public static DelayedRewardView Instance;
	public DelayedRewardActivityList DelayedRewardList;
	public UIDisableButton FreeBtn;

	public UILabel[] Tips;

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		Instance = null;
	}

	public void OnUIToggle(UIBlock ui)
	{
		if (ui.Opened)
		{
			Module<ActivityManager>.Instance.DelayedRewardActivityListChangeEvent += RefreshView;
			Module<ActivityManager>.Instance.RequestDelayedActivitiesList();
			// Drawn at once from cached data, then again when the requested list arrives.
			RefreshView();
		}
		else
		{
			Module<ActivityManager>.Instance.DelayedRewardActivityListChangeEvent -= RefreshView;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnFreeClick()
	{
		// Sends activity id 0 and false, unlike the per-row perfect claim, which sends the row's
		// id and true.
		Module<ActivityManager>.Instance.RequestDelayedReward(0, false);
	}

	void RefreshFreeBtn()
	{
		if (DelayedRewardList == null)
		{
			return;
		}

		DelayedRewardActivityItem[] items = DelayedRewardList.GetComponentsInChildren<DelayedRewardActivityItem>();
		bool clickable = false;
		if(items != null)
		{
			for(int i = 0; i < items.Length; i++)
			{
				if(items[i].CanGetReward)
				{
					clickable = true;
					break;
				}
			}
		}

		FreeBtn.EnableButton(clickable, null);
	}

	public void RefreshView()
	{
		if(DelayedRewardList != null)
		{
			ActivityRewardRecoveryInfo[] list = Module<ActivityManager>.Instance.DelayedRewardActivities;
			DelayedRewardList.InitialList(list);
			RefreshFreeBtn();
		}

		// Each tip goes 10 units below the previous one, using Tips[0]'s y scale for every gap.
		// With Tips[0] at y 0, scale 20 and relative height 2, Tips[1] goes to -50.
		float offsetScaleY = Tips[0].transform.localScale.y;
		for(int i = 1; i < Tips.Length; i++)
		{
			float preBoxHeight = Tips[i - 1].relativeSize.y;
			Vector3 pos = Tips[i].transform.localPosition;
			Tips[i].transform.localPosition = new Vector3(pos.x, Tips[i-1].transform.localPosition.y - offsetScaleY * preBoxHeight - 10, pos.z);
		}
	}
}
