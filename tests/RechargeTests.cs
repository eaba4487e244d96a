using System;
using System.Linq;
using System.Text;
using Assets.Core;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.VIPModule;
using CProto;
using GameServerStandIn;
using UnityEngine;
using Xunit;
using Host = UnityPlayer.Player;

public class RechargeTests : IDisposable
{
    private StandInServer _server;

    private static string Master(uint vip)
    {
        uint[] attr = new uint[46];
        attr[(int)CONSTANT.LIFEATT_GOLD] = 1234;
        attr[(int)CONSTANT.LIFEATT_CHARGE_GOLD] = 320;
        attr[(int)CONSTANT.LIFEATT_VIP] = vip;
        attr[(int)CONSTANT.LIFEATT_VIP_GIFT] = 2;
        return "{ 'class': 'CMD_MASTER_INFOSC', 'fields': { 'm_stRole': { 'm_dwRoleID': 7, 'm_dwBaseID': 1, 'm_szName': 'Ann', 'm_adwAttr': [ "
            + string.Join(", ", attr) + " ] } } }";
    }

    private void Start(string onConnect, string replies, uint vip = 3)
    {
        EngineLoop.Reset();
        TalkingDataGA.Records.Clear();
        IAP.Purchases.Clear();
        _server = new StandInServer(0, "{ 'onConnect': [ " + Master(vip) + onConnect + " ], " + replies + " }", null);
        _server.Start();
        Module<GameOnlineManager>.Instance.ServerManager.CurrentServer.Port = _server.Port;
        Module<GameOnlineManager>.Instance.ServerManager.CurrentServer.BingAccount = 0;
        Host.Boot();
        Frames(() => Module<CharacterManager>.Instance.MasterPlayer().Name == "Ann");
    }

    public void Dispose()
    {
        GameOnlineManager.MainConnection.Close();
        EngineLoop.Reset();
        _server.Dispose();
    }

    private static void Frames(Func<bool> done)
    {
        for (int i = 0; i < 300 && !done(); i++)
        {
            Host.Execute("wait 1");
            System.Threading.Thread.Sleep(5);
        }
    }

    private T Request<T>() where T : ProtocolHead
    {
        Frames(() => _server.Requests.OfType<T>().Any());
        return _server.Requests.OfType<T>().Last();
    }

    [Fact]
    public void J33_VIPShow()
    {
        Start("", "'CMD_BENEFIT_SALARY_INFOCS': [ { 'class': 'CMD_BENEFIT_SALARY_INFOSC', 'fields': { 'm_bVIPSalaryStatus': 1 } } ]");
        Frames(() => VIPManager.Instance.GetVipInfo(3).GetVipSalary);
        Host.Execute("open VIPShow");

        VipRechargeInfo info = VIPShowView.Instance.infoPanel;
        Assert.Equal(("3", "320/500"), (info.CurrentLevel.text, info.ratio.text));
        Assert.Equal(0.64f, info.slider.sliderValue, 3);
        Transform grid = VIPShowView.Instance.PanelGrid.transform;
        VipPanel level3 = grid.GetChild(2).GetComponent<VipPanel>();
        Assert.Equal("VIP 3 privileges", level3.FunctionDescribe.text);
        Assert.True(level3.DisableSalary.Enabled);
        Assert.False(level3.DisableGift.Enabled);

        VipPanel level2 = grid.GetChild(1).GetComponent<VipPanel>();
        Assert.True(level2.DisableGift.Enabled);
        UICamera.Click(level2.transform.Find("BtnGift").gameObject);
        Assert.Equal(2, Request<CMD_BENEFIT_GIFTCS>().m_dwVipLvl);
    }

    private const string Products = ", { 'class': 'CMD_TRADE_IAP_INFOSC', 'fields': { 'm_oItems': [ "
        + "{ 'm_wItemID': 1, 'm_szIAPId': 'com.game.usd1', 'm_szItemName': '60 Diamonds', 'm_szIcon': 'gem1', 'm_dwPrice': 99, 'm_dwGold': 60, 'm_szDiscount': '0' }, "
        + "{ 'm_wItemID': 2, 'm_szIAPId': 'com.game.usd5', 'm_szItemName': '330 Diamonds', 'm_szIcon': 'gem2', 'm_dwPrice': 499, 'm_dwGold': 330, 'm_szDiscount': '10%' } ] } }";

    [Fact]
    public void J34_Recharge()
    {
        Start(Products, "'x': []");
        Frames(() => VIPManager.Instance.ProductList.Count == 2);
        Module<GameOnlineManager>.Instance.ServerManager.CurrentServer.BingAccount = 1;
        Host.Execute("open Recharge");

        Assert.Equal("1234", RechargeView.Instance.goldLabel.text);
        RechargeShopItem[] items = RechargeView.Instance.List.GetComponentsInChildren<RechargeShopItem>();
        Assert.Equal(new[] { "60 Diamonds", "330 Diamonds" }, items.Select(i => i.Name.text));
        Assert.Equal(("330", "10%", "gem2"), (items[1].Gain.text, items[1].Discount.text, items[1].itemSprite.spriteName));
        Assert.False(items[0].Discount.gameObject.activeSelf);

        UICamera.Click(items[1].transform.Find("BtnBuy").gameObject);
        Request<CMD_AGAINST_IAP_CHEATCS>();
        UICamera.Click(UIMsgCenter.Instance.MessageBox.YesButton);
        Assert.Equal(new[] { "com.game.usd5" }, IAP.Purchases);
        Assert.Equal("unpaid", IAP.LastResult);
        Assert.Equal("1234", RechargeView.Instance.goldLabel.text);
    }

    [Fact]
    public void J35_MOL()
    {
        Start(", { 'class': 'CMD_TRADE_MOL_WALLET_INFOSC', 'fields': { 'm_oMolWalletItemsUSD': [ "
            + "{ 'm_szProductId': 'USD010', 'm_szCurrencyName': 'USD', 'm_dwPrice': 10, 'm_dwGold': 100, 'm_dwGift': 5 } ] } }",
            "'CMD_TRADE_MOL_ORDERCS': [ { 'class': 'CMD_TRADE_MOL_ORDERSC', 'fields': { 'm_dwSDK': 41, 'm_szOrderId': 'M-1', 'm_dwAmount': 10, "
            + "'m_szProductId': 'USD010', 'm_szPayType': 'Wallet', 'm_szThirdId': 'USD' } } ]");
        Frames(() => MolData.molInfoList.Count == 13);
        Assert.Equal("USD010", Encoding.UTF8.GetString(MolData.molInfoList[0][0].m_szProductId));

        GameObject choice = (GameObject)UnityEngine.Object.Instantiate(PlaceholderPrefab.Build("MolChoice", typeof(MolMessage)));
        choice.GetComponent<MolMessage>().MolW();
        GameObject pay = (GameObject)UnityEngine.Object.Instantiate(PlaceholderPrefab.Build("MolPay", typeof(MolPayMessage)));
        pay.SendMessage("SendProduct");
        CMD_TRADE_MOL_ORDERCS order = Request<CMD_TRADE_MOL_ORDERCS>();
        Assert.Equal(((int)CONSTANT.ACCOUNT_OPT_MOL, "USD010", "USD", "Wallet"), (order.m_dwSDK, Encoding.UTF8.GetString(order.m_szProductId),
            Encoding.UTF8.GetString(order.m_szCurrencyCode), Encoding.UTF8.GetString(order.m_szPayType)));
    }

    [Fact]
    public void J36_Analytics()
    {
        Start(", { 'class': 'CMD_CONSUMESTAT_CONSUMESC', 'fields': { 'm_szConsumePoint': 'buy_sp', 'm_nCount': 2, 'm_nPrice': 50 } }"
            + ", { 'class': 'CMD_CONSUMESTAT_CHARGEOKSC', 'fields': { 'm_szOrderId': 'O-9', 'm_szItemName': 'com.cylabex.uph.usd5', 'm_szPayType': 'gplay', "
            + "'m_szCurrencyCode': 'USD', 'm_nCurrency': 5, 'm_nVCurrency': 330 } }", "'x': []");
        Frames(() => TalkingDataGA.Records.Contains("OnChargeSuccess:O-9"));

        Assert.Contains("OnPurchase:buy_sp,2,50", TalkingDataGA.Records);
        Assert.Contains("OnChargeRequest:O-9,com.cylabex.uph.usd5,30,RMB,330,gplay", TalkingDataGA.Records);
    }

    [Fact]
    public void VIPShow_TopLevelShowsMax()
    {
        Start("", "'x': []", 11);
        Host.Execute("open VIPShow");

        VipRechargeInfo info = VIPShowView.Instance.infoPanel;
        Assert.Equal(("11", "vip_max", "320/100000"), (info.CurrentLevel.text, info.NextLevel.text, info.ratio.text));
    }

    [Fact]
    public void Recharge_UnboundAccountAsksToRegisterAndBuysNothing()
    {
        Start(Products, "'x': []");
        Frames(() => VIPManager.Instance.ProductList.Count == 2);
        Host.Execute("open Recharge");

        RechargeShopItem item = RechargeView.Instance.List.GetComponentsInChildren<RechargeShopItem>()[0];
        UICamera.Click(item.transform.Find("BtnBuy").gameObject);
        Request<CMD_AGAINST_IAP_CHEATCS>();
        Assert.Equal("login_reg_noreg", UIMsgCenter.Instance.MessageBox.MessageLabel.text);
        UICamera.Click(UIMsgCenter.Instance.MessageBox.YesButton);
        Assert.Empty(IAP.Purchases);
    }

    [Fact]
    public void ChargeOk_MolKeepsServerCurrencyAndUnknownItemIsNotReported()
    {
        Start(", { 'class': 'CMD_CONSUMESTAT_CHARGEOKSC', 'fields': { 'm_szOrderId': 'O-1', 'm_szItemName': 'other.item', 'm_szPayType': 'gplay', 'm_nVCurrency': 10 } }"
            + ", { 'class': 'CMD_CONSUMESTAT_CHARGEOKSC', 'fields': { 'm_szOrderId': 'O-2', 'm_szItemName': 'MYR020', 'm_szPayType': 'mol', "
            + "'m_szCurrencyCode': 'MYR', 'm_nCurrency': 20, 'm_nVCurrency': 200 } }", "'x': []");
        Frames(() => TalkingDataGA.Records.Contains("OnChargeSuccess:O-2"));

        Assert.Contains("OnChargeRequest:O-2,MYR020,20,MYR,200,mol", TalkingDataGA.Records);
        Assert.DoesNotContain(TalkingDataGA.Records, r => r.Contains("O-1"));
    }
}
