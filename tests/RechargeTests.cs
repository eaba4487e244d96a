/*
 * Drives the VIP, recharge, MOL wallet and purchase-analytics screens against a scripted server
 * and checks what they display and which requests they send. Each test calls Start first. Start
 * clears the recorded analytics and purchases, marks the server account as unbound, and boots with
 * fixed master attributes. The test then opens a UI block by name, clicks through it, and inspects
 * the labels, the captured requests, the purchase list or the analytics records. Dispose restores
 * the two static settings that individual tests change, so that later tests do not inherit them.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Assets.Core;
using Assets.Core.ResMgr;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.VIPModule;
using CProto;
using UnityEngine;
using Xunit;
using Host = UnityPlayer.Player;

public class RechargeTests : GameTest
{
    /// <summary>
    /// onConnect is spliced into the list of messages sent right after connecting, so callers pass
    /// a string that starts with ", " or an empty string. replies is a comma-separated set of keys
    /// naming a request type, each listing the replies scripted for it.
    /// </summary>
    private void Start(string onConnect, string replies, uint vip = 3)
    {
        // Both recorders are static and collect entries across tests. Clearing them here lets
        // assertions such as Assert.Empty(IAP.Purchases) see only this test's activity.
        TalkingDataGA.Records.Clear();
        IAP.Purchases.Clear();
        // An unbound account is the default; J34 sets it to 1 after Start to reach the actual
        // purchase path.
        Module<GameOnlineManager>.Instance.ServerManager.CurrentServer.BingAccount = 0;
        // The fixed attributes drive later expectations: gold 1234 is the balance label in the
        // recharge view, charge gold 320 is the numerator of the VIP ratio, and level 12 is the
        // SetLevel analytics record.
        Boot("{ 'onConnect': [ " + MasterInfo((CONSTANT.LIFEATT_GOLD, 1234), (CONSTANT.LIFEATT_CHARGE_GOLD, 320), (CONSTANT.LIFEATT_VIP, vip),
            (CONSTANT.LIFEATT_VIP_GIFT, 2), (CONSTANT.LIFEATT_LEVEL, 12)) + onConnect + " ], " + replies + " }");
        // Waiting for the master player's name means the master info has been applied before the
        // test starts clicking.
        Until(() => Module<CharacterManager>.Instance.MasterPlayer().Name == "Arthur");
    }

    /// <summary>
    /// J35 lowers MolData.BtnShow to 1 and J36 sets the spy-behaviour environment variable. Both
    /// are process-wide, so they are reset before the base teardown runs.
    /// </summary>
    public override void Dispose()
    {
        MolData.BtnShow = 10;
        Environment.SetEnvironmentVariable(UrlMgr.SpyBehaviorSetting, null);
        base.Dispose();
    }

    [Fact]
    public void J33_VIPShow()
    {
        // The salary reply sets the VIP salary status, and any gift request gets a result-0 reply
        // so the gift click in this test completes.
        Start("", "'CMD_BENEFIT_SALARY_INFOCS': [ { 'class': 'CMD_BENEFIT_SALARY_INFOSC', 'fields': { 'm_bVIPSalaryStatus': 1 } } ], "
            + "'CMD_BENEFIT_GIFTCS': [ { 'class': 'CMD_BENEFIT_GIFTSC', 'fields': { 'm_bResult': 0 } } ]");
        // The VIP window is opened only after the salary status has reached the level-3 VIP info,
        // so the panels render with it.
        Until(() => VIPManager.Instance.GetVipInfo(3).GetVipSalary);
        Host.Execute("open VIPShow");
        Host.Execute("wait 1");

        VipRechargeInfo info = VIPShowView.Instance.infoPanel;
        Assert.Equal(("3", "320/500"), (info.CurrentLevel.text, info.ratio.text));
        // The slider is the charged gold over the next level's threshold: 320 / 500 = 0.64,
        // compared to three decimal places.
        Assert.Equal(0.64f, info.slider.sliderValue, 3);
        Transform grid = VIPShowView.Instance.PanelGrid.transform;
        VipPanel level3 = grid.GetChild(2).GetComponent<VipPanel>();
        Assert.Equal("VIP 3 privileges", level3.FunctionDescribe.text);
        Assert.True(level3.DisableSalary.Enabled);
        Assert.False(level3.DisableGift.Enabled);

        VipPanel level2 = grid.GetChild(1).GetComponent<VipPanel>();
        Assert.True(level2.DisableGift.Enabled);
        // Two left clicks from index 4 are expected to land on the level-2 panel, which must be
        // current before its gift button is clicked.
        Assert.Equal(4, VIPShowView.Instance.GetCurrentIndex());
        Host.Execute("click UI Root/Default/VIPShow/LeftBtn");
        Host.Execute("click UI Root/Default/VIPShow/LeftBtn");
        Assert.Same(level2, VIPShowView.Instance.GetCurrentPanel());
        // Both gift buttons are clicked, but the assertion expects a single gift request carrying
        // VIP level 2. The level-3 click must therefore produce no request, and the level-2
        // button's disabled marker clears once the reply arrives.
        UICamera.Click(level3.transform.Find("BtnGift").gameObject);
        UICamera.Click(level2.transform.Find("BtnGift").gameObject);
        Until(() => !level2.DisableGift.Enabled);
        Assert.Equal(new[] { 2 }, _server.Requests.OfType<CMD_BENEFIT_GIFTCS>().Select(r => r.m_dwVipLvl));
    }

    /// <summary>
    /// Pushed on connect, so the product list fills without any request. m_dwPrice is in
    /// hundredths, so 499 is shown as 4.99, and an m_szDiscount of '0' hides the discount label.
    /// </summary>
    private const string Products = ", { 'class': 'CMD_TRADE_IAP_INFOSC', 'fields': { 'm_oItems': [ "
        + "{ 'm_wItemID': 1, 'm_szIAPId': 'com.game.usd1', 'm_szItemName': '60 Diamonds', 'm_szIcon': 'gem1', 'm_dwPrice': 99, 'm_dwGold': 60, 'm_szDiscount': '0' }, "
        + "{ 'm_wItemID': 2, 'm_szIAPId': 'com.game.usd5', 'm_szItemName': '330 Diamonds', 'm_szIcon': 'gem2', 'm_dwPrice': 499, 'm_dwGold': 330, 'm_szDiscount': '10%' } ] } }";

    [Fact]
    public void J34_Recharge()
    {
        Start(Products, "'x': []");
        Until(() => VIPManager.Instance.ProductList.Count == 2);
        // Binding the account after Start, and before opening the shop, lets the buy click go on
        // to the confirmation box instead of the registration prompt checked in the unbound test.
        Module<GameOnlineManager>.Instance.ServerManager.CurrentServer.BingAccount = 1;
        Host.Execute("open Recharge");
        Host.Execute("wait 1");

        Assert.Equal("1234", RechargeView.Instance.goldLabel.text);
        RechargeShopItem[] items = RechargeView.Instance.List.GetComponentsInChildren<RechargeShopItem>();
        Assert.Equal(new[] { "60 Diamonds", "330 Diamonds" }, items.Select(i => i.Name.text));
        Assert.Equal(("330", "10%", "gem2", "recharge_meidao 4.99"), (items[1].Gain.text, items[1].Discount.text, items[1].itemSprite.spriteName, items[1].Cost.text));
        Assert.False(items[0].Discount.gameObject.activeSelf);

        UICamera.Click(items[1].transform.Find("BtnBuy").gameObject);
        // Every buy click is expected to send the anti-cheat request before the purchase itself
        // goes to IAP.
        Request<CMD_AGAINST_IAP_CHEATCS>();
        UICamera.Click(UIMsgCenter.Instance.MessageBox.YesButton);
        Assert.Equal(new[] { "com.game.usd5" }, IAP.Purchases);
        // After the store answers "unpaid", the gold label must still show the 1234 from Start,
        // because nothing was credited.
        Assert.Equal("unpaid", IAP.LastResult);
        Assert.Equal("1234", RechargeView.Instance.goldLabel.text);
        Host.Execute("click UI Root/Default/Recharge/BtnVIP");
        Assert.True(MainUI.Instance.GetUIBlock("VIPShow").Opened);
    }

    [Fact]
    public void J35_MOL()
    {
        MolData.BtnShow = 1;
        string[] currencies = { "USD", "MYR", "AUD", "BRL", "KHR", "THB", "SGD", "INR", "IDR", "NZD", "PHP", "TWD", "VND" };
        // The wallet info gets one field per currency code, each holding two items. For code c and
        // n in {1,2}, the product id is c followed by n and 0, the price is n·10 and the gold is
        // n·100; for MYR this gives MYR10 at 10 and MYR20 at 20.
        Start(", { 'class': 'CMD_TRADE_MOL_WALLET_INFOSC', 'fields': { " + string.Join(", ", currencies.Select(c => "'m_oMolWalletItems" + c + "': [ "
            + string.Join(", ", new[] { 1, 2 }.Select(n => "{ 'm_szProductId': '" + c + n + "0', 'm_szCurrencyName': '" + c + "', 'm_dwPrice': " + n + "0, 'm_dwGold': " + n + "00 }")) + " ]")) + " } }",
            "'CMD_TRADE_MOL_ORDERCS': [ { 'class': 'CMD_TRADE_MOL_ORDERSC', 'fields': { 'm_dwSDK': 41, 'm_szOrderId': 'M-1', 'm_dwAmount': 20, "
            + "'m_szProductId': 'MYR20', 'm_szPayType': 'Wallet', 'm_szThirdId': 'MYR' } } ]");
        // molInfoList holds one entry per currency, so 13 codes give 13 entries.
        Until(() => MolData.molInfoList.Count == 13);
        Host.Execute("open Recharge");
        Host.Execute("wait 1");
        string mol = "UI Root/Default/Recharge/MolRoot/";
        Host.Execute("click " + mol + "MolOpenBtn");
        Host.Execute("wait 1");

        Assert.False(Host.Find(mol + "BtnList").activeSelf);
        Assert.StartsWith("[FFFF00]10[DBDB70]", Host.Find(mol + "mol_root/check").GetComponent<UILabel>().text);
        // Child 1 of each list is the second entry: MYR among the currencies and the 20-priced
        // item, which is why the price label and the order carry MYR20.
        Host.Execute("click " + mol + "mol_root/NationName_List/1");
        Host.Execute("click " + mol + "mol_root/Item_List/1");
        Assert.StartsWith("[FFFF00]10[DBDB70]MYR", Host.Find(mol + "mol_root/check").GetComponent<UILabel>().text);
        Assert.Equal("[FFFF00]20MYR", Host.Find(mol + "mol_root/Item_List/1/Frame/Info/Price").GetComponent<UILabel>().text);
        Host.Execute("click " + mol + "mol_root/MolChoise/BtnWallet");
        Assert.True(Host.Find(mol + "mol_root/MolItemtype").activeSelf);
        Host.Execute("click " + mol + "mol_root/MolItemtype/BtnPay");
        // The order request must carry the MOL SDK constant, the chosen product, the currency code
        // and the pay type picked with the Wallet button. Its string fields are byte arrays, so
        // they are decoded as UTF-8 before comparing.
        CMD_TRADE_MOL_ORDERCS order = Request<CMD_TRADE_MOL_ORDERCS>();
        Assert.Equal(((int)CONSTANT.ACCOUNT_OPT_MOL, "MYR20", "MYR", "Wallet"), (order.m_dwSDK, Encoding.UTF8.GetString(order.m_szProductId),
            Encoding.UTF8.GetString(order.m_szCurrencyCode), Encoding.UTF8.GetString(order.m_szPayType)));
    }

    [Fact]
    public void J36_Analytics()
    {
        // The scene-map array is captured before booting. The wait below can then detect that the
        // pushed world-map info replaced it, comparing by reference.
        Assets.GameLogic.GameModules.Worldmap.SceneMap[] earlier = Assets.GameLogic.GameModules.Worldmap.WorldmapModule.Instance.SceneMaps;
        Start(", { 'class': 'CMD_CONSUMESTAT_CONSUMESC', 'fields': { 'm_szConsumePoint': 'buy_sp', 'm_nCount': 2, 'm_nPrice': 50 } }"
            + ", { 'class': 'CMD_CONSUMESTAT_CHARGEOKSC', 'fields': { 'm_szOrderId': 'O-9', 'm_szItemName': 'com.cylabex.uph.usd5', 'm_szPayType': 'gplay', "
            + "'m_szCurrencyCode': 'USD', 'm_nCurrency': 5, 'm_nVCurrency': 330 } }"
            + ", { 'class': 'CMD_WORLDMAP_INFOSC', 'fields': { 'm_dwMainCityID': 20001, 'm_dwCurMapID': 20001, 'm_adwOpenMapIDs': [ ] } }", "'x': []");
        // OnChargeSuccess is waited for because the charge-ok message is pushed after the consume
        // message, so it is a point by which all of the pushed analytics should already be
        // recorded.
        Until(() => TalkingDataGA.Records.Contains("OnChargeSuccess:O-9") && Assets.GameLogic.GameModules.Worldmap.WorldmapModule.Instance.SceneMaps != earlier);

        Assert.Contains("OnPurchase:buy_sp,2,50", TalkingDataGA.Records);
        // The record for the usd5 item is expected with 30 RMB, although the server sent 5 USD,
        // while the order id, item, virtual currency 330 and pay type pass through unchanged.
        Assert.Contains("OnChargeRequest:O-9,com.cylabex.uph.usd5,30,RMB,330,gplay", TalkingDataGA.Records);
        Assert.Contains("SetGameServer:127.0.0.1", TalkingDataGA.Records);
        Assert.Contains("SetLevel:12", TalkingDataGA.Records);

        // With this variable set, opening a UI block is expected to write a behaviour URL to the
        // console. Console.Out is swapped for a StringWriter to capture it and restored in
        // finally, so a failing open cannot leave the console redirected.
        Environment.SetEnvironmentVariable(UrlMgr.SpyBehaviorSetting, "1");
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            Host.Execute("open WorldMap");
            Host.Execute("wait 1");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("hehavior.html?uuid=", log.ToString());
        Assert.Contains("&step=WorldMapOpen&a1=&a2=&qst=", log.ToString());
    }

    [Fact]
    public void VIPShow_TopLevelShowsMax()
    {
        // VIP level 11 is passed to reach the top level, where the next-level label reads
        // "vip_max" and the ratio's denominator is 100000.
        Start("", "'x': []", 11);
        Host.Execute("open VIPShow");
        Host.Execute("wait 1");

        VipRechargeInfo info = VIPShowView.Instance.infoPanel;
        Assert.Equal(("11", "vip_max", "320/100000"), (info.CurrentLevel.text, info.NextLevel.text, info.ratio.text));
    }

    [Fact]
    public void Recharge_UnboundAccountAsksToRegisterAndBuysNothing()
    {
        Start(Products, "'x': []");
        Until(() => VIPManager.Instance.ProductList.Count == 2);
        Host.Execute("open Recharge");
        Host.Execute("wait 1");

        // BingAccount keeps the 0 set in Start, so after the anti-cheat request the message box
        // asks to register, and confirming it must not start a store purchase.
        Host.Execute("click UI Root/Default/Recharge/List/RechargeShopItem(Clone)/BtnBuy");
        Request<CMD_AGAINST_IAP_CHEATCS>();
        Assert.Equal("login_reg_noreg", UIMsgCenter.Instance.MessageBox.MessageLabel.text);
        UICamera.Click(UIMsgCenter.Instance.MessageBox.YesButton);
        Assert.Empty(IAP.Purchases);
    }

    [Fact]
    public void ChargeOk_MolKeepsServerCurrencyAndUnknownItemIsNotReported()
    {
        // O-1 names an item that is not in the product list and carries no currency, so no
        // analytics record may mention it. O-2 is a MOL charge whose server currency, 20 MYR, must
        // be reported as sent.
        Start(", { 'class': 'CMD_CONSUMESTAT_CHARGEOKSC', 'fields': { 'm_szOrderId': 'O-1', 'm_szItemName': 'other.item', 'm_szPayType': 'gplay', 'm_nVCurrency': 10 } }"
            + ", { 'class': 'CMD_CONSUMESTAT_CHARGEOKSC', 'fields': { 'm_szOrderId': 'O-2', 'm_szItemName': 'MYR020', 'm_szPayType': 'mol', "
            + "'m_szCurrencyCode': 'MYR', 'm_nCurrency': 20, 'm_nVCurrency': 200 } }", "'x': []");
        Until(() => TalkingDataGA.Records.Contains("OnChargeSuccess:O-2"));

        Assert.Contains("OnChargeRequest:O-2,MYR020,20,MYR,200,mol", TalkingDataGA.Records);
        Assert.DoesNotContain(TalkingDataGA.Records, r => r.Contains("O-1"));
    }
}
