// Stand-in for the TalkingData game analytics SDK: nothing is sent anywhere; each call is
// recorded, in order, in TalkingDataGA.Records ("Call:arg,arg...").
using System.Collections.Generic;
using UnityEngine;

public enum AccountType
{
    ND91 = 5
}

public enum Gender
{
    MALE = 1
}

public static class TalkingDataGA
{
    public static readonly List<string> Records = new List<string>();

    /// <summary>
    /// The TalkingData SDK sends each of these calls to its service. Here a call only becomes a
    /// line such as "SetAge:30", which is added to Records and logged.
    /// </summary>
    internal static void Record(string call, params object[] args)
    {
        string line = call + ":" + string.Join(",", args);
        Records.Add(line);
        Debug.Log("TalkingData " + line);
    }

    public static void OnStart(string appID, string channelId)
    {
        Record("OnStart", appID, channelId);
    }

    public static void OnEnd()
    {
        Record("OnEnd");
    }

    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        List<string> pairs = new List<string>();
        if (parameters != null)
        {
            foreach (KeyValuePair<string, object> pair in parameters)
            {
                pairs.Add(pair.Key + "=" + pair.Value);
            }
        }
        Record("OnEvent", actionId, string.Join(";", pairs));
    }
}

public class TDGAAccount
{
    public static TDGAAccount SetAccount(string accountId)
    {
        TalkingDataGA.Record("SetAccount", accountId);
        return new TDGAAccount();
    }

    public void SetAccountType(AccountType type)
    {
        TalkingDataGA.Record("SetAccountType", type);
    }

    public void SetAccountName(string accountName)
    {
        TalkingDataGA.Record("SetAccountName", accountName);
    }

    public void SetAge(int age)
    {
        TalkingDataGA.Record("SetAge", age);
    }

    public void SetGender(Gender gender)
    {
        TalkingDataGA.Record("SetGender", gender);
    }

    public void SetLevel(int level)
    {
        TalkingDataGA.Record("SetLevel", level);
    }

    public void SetGameServer(string gameServer)
    {
        TalkingDataGA.Record("SetGameServer", gameServer);
    }
}

public static class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        TalkingDataGA.Record("OnChargeRequest", orderId, iapId, currencyAmount, currencyType, virtualCurrencyAmount, paymentType);
    }

    public static void OnChargeSuccess(string orderId)
    {
        TalkingDataGA.Record("OnChargeSuccess", orderId);
    }

    public static void OnReward(double virtualCurrencyAmount, string reason)
    {
        TalkingDataGA.Record("OnReward", virtualCurrencyAmount, reason);
    }
}

public static class TDGAMission
{
    public static void OnBegin(string missionId)
    {
        TalkingDataGA.Record("OnBegin", missionId);
    }

    public static void OnCompleted(string missionId)
    {
        TalkingDataGA.Record("OnCompleted", missionId);
    }
}

public static class TDGAItem
{
    public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
    {
        TalkingDataGA.Record("OnPurchase", item, itemNumber, priceInVirtualCurrency);
    }
}
