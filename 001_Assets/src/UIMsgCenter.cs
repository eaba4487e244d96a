/*
 * Static front end for one scene component that shows bubble text, message boxes and a modal
 * waiting state. Awake publishes the component in Instance and OnDestroy clears it. Every static
 * method that uses a child widget checks Instance first, so calls made without a live component do
 * nothing or return a fixed answer. Notify, SystemNotify and SpriteNotify either act at once or,
 * by default, queue a NotifyInfo with a type tag in the message module, and the queued path does
 * not need Instance. The lack-of-resource helpers open yes/no boxes whose callbacks lead to
 * welfare, recharge or stamina actions.
 */
using System;
using Assets.GameLogic.GameModules.BenefitModule;
using Assets.Core.Helper;
using UnityEngine;
using CProto;
using Assets.GameLogic.GameModules.ChatModule;
using Assets.Core;
using Assets.GameLogic.GameModules.MessageModule;

/// <summary>
/// 消息显示中心
/// </summary>
public class UIMsgCenter : MonoBehaviour
{
	/// <summary>
	/// Set by Awake and cleared by OnDestroy. The static methods test it with Unity's
	/// object-to-bool conversion, so a destroyed component also counts as absent.
	/// </summary>
	public static UIMsgCenter Instance;         // 指向单实例

	public HUDText BubbleText;                  // 气泡消息
	public UIMsgBox MessageBox;                 // 消息选择框
	public UIModalState ModalState;             // 设置模态状态

	public Color WarningColor;
	public Color NotifyColor;
	public UIFont TextFont;
	public Vector2 TextSize;


	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		Instance = null;
	}

	// 显示警告
	public static void Warning(string msg)
	{
		if (Instance)
		{
			Instance.BubbleText.AddLabel(msg, Instance.TextFont, Instance.TextSize, Instance.WarningColor);
		}
	}

	// 显示普通消息  
	// 默认不立即发送，传true进来就是立即发送
	public static void Notify(string msg, bool showIntime = false)
	{
		// With showIntime the bubble is drawn now in NotifyColor. Otherwise a NotifyInfo tagged
		// _string is queued in the message module, and that path does not need Instance.
		if (showIntime)
		{
			if (Instance)
			{
				Instance.BubbleText.AddLabel(msg, Instance.TextFont, Instance.TextSize, Instance.NotifyColor);
			}
		}
		else
		{
			NotifyInfo info = new NotifyInfo();
			info.notifyString = msg;
			info.type = NotifyType._string;
			Module<MessageModule>.Instance.MessageMgr.addNotifyString(info);
		}
	}

	// 显示系统信息
	// 默认不立即发送，传true进来就是立即发送
	public static void SystemNotify(string msg, bool showIntime = false, string name = null, int channel = 0)
	{
		// The immediate path only checks Instance and passes the text, sender name and channel to
		// the chat manager. The queued path tags the entry _system.
		if (showIntime)
		{
			// 立即发送
			if (Instance)
			{
				Module<ChatManager>.Instance.OnClientMessage(msg, name, channel);
			}
		}
		else
		{
			NotifyInfo info = new NotifyInfo();
			info.notifyString = msg;
			info.type = NotifyType._system;
			Module<MessageModule>.Instance.MessageMgr.addNotifyString(info);
		}
	}

	// 显示图片  spriteName 是图片名
	public static void SpriteNotify(string spriteName, bool showIntime = false)
	{
		if (showIntime)
		{
			if (Instance)
			{
				Instance.BubbleText.AddSprite(spriteName);
			}
		}
		else
		{
			// For sprite entries, notifyString carries the sprite name rather than text.
			NotifyInfo info = new NotifyInfo();
			info.type = NotifyType._sprite;
			info.notifyString = spriteName;
			Module<MessageModule>.Instance.MessageMgr.addNotifyString(info);
		}
	}

	// Tells if the given text are in the bubble
	public static bool IsTextInBubble(string msg)
	{
		if (Instance)
		{
			// A message counts both while it is on screen and while it waits in the bubble queue.
			return (Instance.BubbleText.CheckShowingText(msg) || Instance.BubbleText.CheckWaitingText(msg));
		}
		return false;
	}

	// Tells if any bubble text are still visible
	public static bool IsNotifyVisible()
	{
		if (Instance)
		{
			return Instance.BubbleText.isVisible;
		}
		return false;
	}

	// 弹出消息框
	// eventReceiver: 接受事件返回值的 GameObject，事件返回函数名是 "OnMsgBoxResult"
	public static void MsgBox(string msg, UIMsgBox.ButtonType buttonType, GameObject eventReceiver, object customData = null, string yesLabel = null, string noLabel = null, string checkLabel = null)
	{
		if (Instance)
		{
			Instance.MessageBox.Show(msg, buttonType, eventReceiver, customData, yesLabel, noLabel, checkLabel);
		}
	}

	// 弹出消息框
	// 回调响应方法
	public static void MsgBox(string msg, UIMsgBox.ButtonType buttonType, UIMsgBox.OnMsgBoxResult eventReceiver, object customData = null, string yesLabel = null, string noLabel = null, string checkLabel = null)
	{
		if (Instance)
		{
			Instance.MessageBox.Show(msg, buttonType, eventReceiver, customData, yesLabel, noLabel, checkLabel);
		}
	}
	
	// 显示模态状态
	public static void ShowModuleState(float delay = 2.0f, float timeOut = 0.0f)
	{
		if (Instance)
		{
			Instance.ModalState.ShowState(delay, timeOut);
		}
	}
	
	// 等待指定协议返回
	public static void WaitForNetMsg(ushort cmdID, float delay = 2.0f, float timeOut = 60.0f)
	{
		if (Instance)
		{
			Instance.ModalState.WaitForNetMsg(cmdID, delay, timeOut);
		}
	}
	
	// 取消等待指定协议
	public static void CancelWaitForNetMsg(ushort cmdID)
	{
		if (Instance)
		{
			Instance.ModalState.CancelWaitForNetMsg(cmdID);
		}
	}
	
	// 检测藏有或者已经超时，如果都不存在
	// 则默认是在等待协议返回，即在模态状态中
	public static bool IsWaitForNetMsg(ushort cmdID)
	{
		if (Instance)
		{
			return Instance.ModalState.IsWaitForNetMsg(cmdID);
		}
		// With no instance the answer is true, so callers treat the request as still pending.
		return true;
	}
	
	// 检测是否在等待任何网络协议返回
	public static bool IsWaitAnyNetMsg()
	{
		// Negates the check for command 0. With no Instance that check returns true, so this
		// returns false.
		return !IsWaitForNetMsg(0);
	}
	
	// 隐藏模态状态
	public static void HideModuleState()
	{
		if (Instance)
		{
			Instance.ModalState.HideState();
		}
	}
	
	/// <summary>
	/// 显示金币不足的提示信息
	/// </summary>
	public static void ShowLackGold()
	{
		BenefitModule _benefitModule = Module<BenefitModule>.Instance;
		// The yes/no box with the welfare button label appears only when the benefit module exists
		// and reports welfare open. Otherwise only a warning bubble is shown and the player gets
		// no choice.
		if(_benefitModule != null && _benefitModule.CheckWelfareOpen())
		{
			UIMsgCenter.MsgBox(Localization.GetString("generic_lack_gold"),UIMsgBox.ButtonType.YESNO,new UIMsgBox.OnMsgBoxResult(OnLackGold),null,Localization.GetString("generic_button_welfare_gold"));
		}else{
			UIMsgCenter.Warning(Localization.GetString("generic_lack_gold_confirm"));
		}
	}
	
	//和OpenWelfareBox搭配使用
	private static void OnLackGold(UIMsgBox.Result result)
	{
		// Any result other than YES does nothing.
		if(result.ResultID == UIMsgBox.ResultType.YES)
		{
			BenefitModule _benefitModule = Module<BenefitModule>.Instance;
			if(_benefitModule != null){
				_benefitModule.OpenWelfareBox();
			}
		}
		
	}
	
	
	/// <summary>
	/// 显示水晶不足的提示信息
	/// </summary>
	public static void ShowLackCrystal()
	{
		UIMsgCenter.MsgBox(Localization.GetString("generic_lack_crystal"),UIMsgBox.ButtonType.YESNO,new UIMsgBox.OnMsgBoxResult(OnLackCrystal),null,Localization.GetString("generic_button_charge"));
	}
	
	//用于回调响应
	private static void OnLackCrystal(UIMsgBox.Result result)
	{
		if(result.ResultID == UIMsgBox.ResultType.YES)
		{
			MainUI.Instance.ShowUIBlock("Recharge");
		}
	}
	
	//客户端多加一个添加体力判断，体力值小于心跳表3值，就弹出框问是否加体力
	public static void ShowLackStrengthPower()
	{
		// Passes no custom data or button labels. EnsureSP adds stamina only on YES.
		UIMsgCenter.MsgBox(Localization.GetString("autobattle_hintstrength"),UIMsgBox.ButtonType.YESNO,new UIMsgBox.OnMsgBoxResult(EnsureSP));
	}
	
	private static void EnsureSP(UIMsgBox.Result result)
	{
		if (result.ResultID == UIMsgBox.ResultType.YES)
		{
			MasterInfoView.Instance.AddSP();
		}
	}
}
