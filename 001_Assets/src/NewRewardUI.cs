/*
 * Shows the new-reward item grid and a claim button with a cooldown. Opening the panel reads the
 * cooldown end time and fills the table from NewRewardManager. Until realtimeSinceStartup passes
 * that time, Update keeps the button disabled with a countdown, then enables it with the localized
 * claim text. When the activity is minimized, CloseUI is added to MainUI's mini-close event and
 * removes itself when it runs.
 */
using Assets.Core.Debugger;
using Assets.Core.Helper;
using Assets.Core.Module;
using Assets.Core.Net;
using Assets.GameLogic.GameData;
using static Assets.GameLogic.GameDefines;
using Assets.GameLogic.GameModules.NewRewardModule;
using Assets.GameLogic.GameModules.OperaModule;
using Assets.GameLogic.GameModules.PackModule;
using UnityEngine;
using Assets.GameLogic.GameModules.ActivityModule;
using Assets.GameLogic.Data;

public class NewRewardUI : MonoBehaviour
{
		public static NewRewardUI Instance = null;
    public UIImageButton Button;
		public UIDisableButton Disable;
    public CellTable Table;
		/// <summary>
		/// Localization key for the button label once the cooldown has passed.
		/// </summary>
		string ButtonText = "newreward_get";
		UILabel LabelGetReward;
		/// <summary>
		/// End of the cooldown, set by RefreshCD and compared directly with
		/// Time.realtimeSinceStartup.
		/// </summary>
		uint _toTime;
		CProto.NewReward[] Reward;
	
		void Awake()
		{
				Instance = this;
		}
		void OnDestroy()
    {
				Instance = null;
		}
	
    void Start()
    {
				LabelGetReward = Button.GetComponentInChildren<UILabel>();
				
    }

    public void OnUIToggle(UIBlock ui)
    {
        if (ui.Opened)
        {
						if (ActivityManager.Instance.isMinimized)
						{
								MainUI.Instance.MiniCloseUIEvent += CloseUI;
						}
						RefreshCD();
						RefreshView();
        }
		}
	
    public void OnGetClick()
    {
				// Only sends the claim request; the view is not refreshed here.
				NewRewardManager.Instance.GetNewReward();
    }
		public void RefreshView()
    {
				Reward = NewRewardManager.Instance.Reward;
				this.Table.SetCellCount(NewRewardManager.BagCapacity);
				int RewardLength = Reward.Length;
				int CellID = 0;
				// Only entries of type 1 fill cells, packed from cell 0 in order with no gaps; for
				// example, types 1, 2, 1 fill cells 0 and 1.
				for(int i = 0;i<RewardLength;i++)
				{
						if(Reward[i] != null && Reward[i].m_bType==1)
						{
								SimpleItemCell cell = this.Table.GetCell(CellID++) as SimpleItemCell;
								PackObject pkobj = PackObjManager.Instance.CreatePackObj((short)Reward[i].m_nID, (byte)Reward[i].m_nVal);
								if (cell)
								{
									cell.Reset(pkobj);
								}
						}
				}
				// Remaining cells up to BagCapacity are reset with no item, clearing anything left
				// from an earlier fill.
				while(CellID<NewRewardManager.BagCapacity)
				{
					SimpleItemCell cell = this.Table.GetCell(CellID++) as SimpleItemCell;
						cell.Reset(null);
				}
		}
		public void RefreshCD()
    {
				_toTime = NewRewardManager.Instance.CoolDownTime;
		}
    // Update is called once per frame
    void Update()
    {
				if (Button != null)
				{
						float time = Time.realtimeSinceStartup;
						if (time < _toTime)
						{
								if (Button.enabled)
								{
										Disable.EnableButton(false);
								}
			        	// Shows the whole seconds left, truncated; for example, _toTime 100 at
			        	// time 40.5 shows Time2String(59).
			        	LabelGetReward.text = DRAVEVANHelper.Time2String((int)(_toTime - time));
						}
						else
						{
								if (!Button.enabled)
								{
										Disable.EnableButton(true);
								}
					    	LabelGetReward.text = Localization.GetString(ButtonText);	
						}
				}
    }
	public void HideUI()
	{
		MainUI.Instance.ShowUIBlock(gameObject.name, false);
	}
	public void CloseUI()
	{
		// Removes the handler only when the event has subscribers, then hides the panel by its
		// fixed name.
		if(!MainUI.Instance.IsMiniCloseUIEventNull())
		{
			MainUI.Instance.MiniCloseUIEvent-=CloseUI;
		}
		MainUI.Instance.ShowUIBlock("NewRewardUI",false);
	}
}
