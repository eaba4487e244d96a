/*
 * Wraps TalkingData analytics calls behind the shared instance Inst, and every method other than
 * the constructor returns at once when bEnabled is false. Init must run first: it starts the SDK
 * and creates the account object that SetPlayerLevel and SetServer write to. Those two methods do
 * nothing while account is null. The remaining methods forward charges, missions, event flows,
 * purchases and rewards to the SDK, and several log their arguments first.
 */
using System.Collections.Generic;
using System;
using System.Security.Cryptography;

using UnityEngine;

public class TalkingDataFacade
{
  protected TDGAAccount  account;
	
	/// <summary>
	/// 是否启用talkingdata统计服务，默认true
	/// </summary>
	public bool bEnabled = true;
	
    public TalkingDataFacade()
    {
    }

    /// <summary>
    /// Public event-name strings; each value equals its field name.
    /// </summary>
    public static string FRESH_START_APP = "FRESH_START_APP";
    public static string FRESH_91_LOGIN = "FRESH_91_LOGIN";
    public static string FRESH_ACC_LOGIN = "FRESH_ACC_LOGIN";
    public static string FRESH_ROLE_CREATE = "FRESH_ROLE_CREATE";
    public static string FRESH_FIRST_BATTLE = "FRESH_FIRST_BATTLE";
    public static string FRESH_FIRST_MAINCITY = "FRESH_FIRST_MAINCITY";
    public static string FRESH_FIRST_CHARGE = "FRESH_FIRST_CHARGE";

    public static string GUIDE_FIRST_BATTLE = "GUIDE_FIRST_BATTLE";
    public static string GUIDE_FIRST_MAINCITY = "GUIDE_FIRST_MAINCITY";

    public static string Update_Rank = "Update_Rank";
    public static string Update_Vip = "Update_Vip";
    public static string Update_Day = "Update_Day";
    public static string Update_Create = "Update_Create";
    

    /// <summary>
    /// Created during type initialization, so bEnabled starts true unless a caller clears it before
    /// Init.
    /// </summary>
    public static TalkingDataFacade Inst = new TalkingDataFacade();

    /// <summary>
    /// talkingdata SDK初始化
    /// </summary>
    /// <param name="strAccountName">游戏账号，可以是角色名</param>
    public void Init(string strAccountName)
    {
        if (!bEnabled)
            return;
        // The channel is "appstore" unless the platform layer has an SDK, in which case the SDK's
        // name is used.
        string strChannelID = "appstore";
        string strAppID = "YOUR_TALKINGDATA_APP_ID";

        Assets.Core.PAL.SDKInterface sdk = Assets.Core.PAL.PlatformAbstractLayer.Instance.SDK;
        if (sdk != null)
            strChannelID = sdk.GetSDKName();

		UnityNSLogger.Log("Talking Data ChannelID:" + strChannelID);
        TalkingDataGA.OnStart(strAppID, strChannelID);

        // Account type, age and gender are set to the same fixed values for every account name,
        // and only when the SDK returns an account.
        account = TDGAAccount.SetAccount(strAccountName);
        if (account != null)
        {
            account.SetAccountType(AccountType.ND91);
            account.SetAccountName(strAccountName);
            account.SetAge(18);
            account.SetGender(Gender.MALE);
        }
    }

    public void Uninit()
    {
        if (!bEnabled)
            return;
        TalkingDataGA.OnEnd();
    }

    public void SetAccount(string accountName, int nAccountType)
    {
        if (!bEnabled)
            return;
        if (account != null)
        {
        }
    }

    /// <summary>
    /// 设置角色等级
    /// </summary>
    /// <param name="nLevel"></param>
    public void SetPlayerLevel(int nLevel)
    {
        if (!bEnabled)
            return;
        if (account != null)
        {
            // A level of 100 is reported as 0; every other value is passed through unchanged.
            if (nLevel == 100)
                nLevel = 0;
            account.SetLevel(nLevel);
        }
    }

    /// <summary>
    /// 设置角色被分到的服务器名
    /// </summary>
    /// <param name="strServer"></param>
    public void SetServer(string strServer)
    {
        if (!bEnabled)
            return;
        // Removes each parenthesized run without spaces, so "East(new)" becomes "East". This
        // happens before the account check, and any remaining name containing lower-case "test" is
        // reported as TEST.
        strServer = System.Text.RegularExpressions.Regex.Replace(strServer, @"\(\S*\)", string.Empty);
        if (account != null)
        {
            if (strServer.Contains("test"))
                strServer = "TEST";
            account.SetGameServer(strServer);
        }
    }

    /// <summary>
    /// 充值前，收集充值信息
    /// </summary>
    /// <param name="orderId">订单id字符串,系统生成,不要超过64个字符</param>
    /// <param name="iapId">游戏道具id或者充值面额对象ID</param>
    /// <param name="currencyAmount">货币数量 例如:1</param>
    /// <param name="currencyType">货币类型 例如:CNY 人民币 USD 美元</param>
    /// <param name="virtualCurrencyAmount">虚拟币数量</param>
    /// <param name="paymentType">充值渠道 例如:支付宝,游戏点卡之类</param>    
    public void OnChargeRequest(string orderId, string iapId, double currencyAmount,
                                string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        if (!bEnabled)
            return;
        Debug.Log("talkingData OnChargeRequest:" + orderId + "," + iapId + "," + currencyAmount.ToString() + "," + 
            currencyType + "," + virtualCurrencyAmount.ToString() + "," + paymentType);
        TDGAVirtualCurrency.OnChargeRequest(orderId, iapId, currencyAmount, currencyType, virtualCurrencyAmount, paymentType);
    }

    /// <summary>
    /// 充值成功后，发送充值成功
    /// </summary>
    /// <param name="orderId">订单id字符串,系统生成,不要超过64个字符</param>
    public void OnChargeSuccess(string orderId)
    {
        if (!bEnabled)
            return;

        Debug.Log("talkingData OnChargeRequest:" + orderId);
        TDGAVirtualCurrency.OnChargeSuccess(orderId);
    }

    public void OnMissionBegin(int nMissionId)
    {
        if (!bEnabled)
            return;
        // Missions are keyed as ATTAMISSION_ plus the number, so 12 becomes ATTAMISSION_12.
        // OnMissionEnd must get the same number to complete it.
        string missionId = "ATTAMISSION_" + nMissionId.ToString();
        TDGAMission.OnBegin(missionId);
    }

    public void OnMissionEnd(int nMissionId)
    {
        if (!bEnabled)
            return;
        string missionId = "ATTAMISSION_" + nMissionId.ToString();
        TDGAMission.OnCompleted(missionId);
    }

    public void OnCustomEvent(string strEvent, Dictionary<string, object> parameters)
    {
        if (!bEnabled)
            return;
        TalkingDataGA.OnEvent(strEvent, parameters);
    }

    /// <summary>
    /// 事件流程进入
    /// </summary>
    /// <param name="strEvent"></param>
    public void OnEventFlowBegin(string strEvent)
    {
        if (!bEnabled)
            return;
        // Event flows reuse mission tracking with the raw event string and no prefix.
        TDGAMission.OnBegin(strEvent);
    }

    /// <summary>
    /// 事件流程结束
    /// </summary>
    /// <param name="strEvent"></param>
    public void OnEventFlowEnd(string strEvent)
    {
        if (!bEnabled)
            return;
        TDGAMission.OnCompleted(strEvent);
    }

    public void OnPurchase(string itemName, int nCount, double dPrice)
    {
        if (!bEnabled)
            return;
        Debug.Log("talkingData OnPurchase:" + itemName + "," + nCount.ToString() + "," + dPrice.ToString());
        TDGAItem.OnPurchase(itemName, nCount, dPrice);
    }

    public void OnReward(string itemName, double dPrice)
    {
        if (!bEnabled)
            return;
        Debug.Log("talkingData OnReward:" + itemName + "," + dPrice.ToString());
        // The SDK call takes the amount first and the item name second, the reverse of this
        // method's parameters.
        TDGAVirtualCurrency.OnReward(dPrice, itemName);
    }
}
