/*
 * Lets the player pick one of four lottery pools and shows the player's currencies and keys. Each
 * goToPlace handler writes 1 to 4 into LotteryUI_Content.CurrentUI before showing that block,
 * which reads the value when it opens. In minimized mode this block subscribes CloseUI to MainUI's
 * minimized close event on open. It unsubscribes when a pool is chosen, so the content block's own
 * handler takes over.
 */
using UnityEngine;
using System;
using Assets.Core;
using Assets.GameLogic.GameModules.PackModule;
using Assets.GameLogic.GameModules.ItemBagModule;
using Assets.Core.Helper;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.LotteryManager;
using Assets.GameLogic.GameModules.ActivityModule;

public class LotteryUI_Main : MonoBehaviour {
	
	public GameObject BtnPlace_Hero;
	public GameObject BtnPlace_Dragon;
	public GameObject BtnPlace_God;
	public GameObject BtnPlace_GodCountry;
	
	public UILabel GoldLabel;
	public UILabel CystalLabel;	
	public UILabel HeroKeyLabel;
	public UILabel DragonKeyLabel;
	
	
	
	/// <summary>
	/// Opening resets CurrentUI to 0, so the content block has no pool until a button picks one.
	/// Closing unsubscribes CloseUI.
	/// </summary>
	public void OnUIToggle(UIBlock ui)
	{		
		if ( ui.Opened ) {
			if (ActivityManager.Instance.isMinimized) {
                MainUI.Instance.MiniCloseUIEvent += CloseUI;
            }
			
			LotteryUI_Content.CurrentUI = 0;
			RefreshMoney();
			
		}else{
			MainUI.Instance.MiniCloseUIEvent -= CloseUI;
		
		}	
		
		
	}
	
	/// <summary>
	/// Leaves the event before toggling the block shut, so one event triggers one close.
	/// </summary>
	public void CloseUI()
	{
		MainUI.Instance.MiniCloseUIEvent -= CloseUI;
		MainUI.Instance.ToggleUIBlock("LotteryUI_Main");
	}
	
	void goToPlaceHero()
	{
		// Unsubscribing before the content block opens keeps this block's CloseUI from also
		// answering a minimized close.
		if (ActivityManager.Instance.isMinimized) {
                MainUI.Instance.MiniCloseUIEvent -= CloseUI;
        }
		LotteryUI_Content.CurrentUI = 1;
		MainUI.Instance.ShowUIBlock("LotteryUI_Content");
		Debug.Log("TEST : goToPlaceHero");
	}
	
	void goToPlaceDragon()
	{
		if (ActivityManager.Instance.isMinimized) {
                MainUI.Instance.MiniCloseUIEvent -= CloseUI;
        }
		LotteryUI_Content.CurrentUI = 2;
		MainUI.Instance.ShowUIBlock("LotteryUI_Content");
		Debug.Log("TEST : goToPlaceDragon");
	}
	
	void goToPlaceGod()
	{
		if (ActivityManager.Instance.isMinimized) {
                MainUI.Instance.MiniCloseUIEvent -= CloseUI;
        }
		LotteryUI_Content.CurrentUI = 3;
		MainUI.Instance.ShowUIBlock("LotteryUI_Content");
		Debug.Log("TEST : goToPlaceGod");
	}
	
	void goToPlaceGodCountry()
	{
		if (ActivityManager.Instance.isMinimized) {
                MainUI.Instance.MiniCloseUIEvent -= CloseUI;
        }
		LotteryUI_Content.CurrentUI = 4;
		MainUI.Instance.ShowUIBlock("LotteryUI_Content");
		Debug.Log("TEST : goToPlaceGod");
	}
	
	/// <summary>
	/// Same readout as the content block's RefreshMoney, but the key counts stay local because
	/// nothing here spends them. It also sets the title1 to title3 labels under the first three
	/// pool buttons to a scale of 28 by 28.
	/// </summary>
	public void RefreshMoney()
	{
		Player player = CharacterManager.Instance.MasterPlayer();
		GoldLabel.text = DRAVEVANHelper.ShortenNumberString(player.GetAttribute(CProto.CONSTANT.LIFEATT_COPPER));
		CystalLabel.text = DRAVEVANHelper.ShortenNumberString(player.GetAttribute(CProto.CONSTANT.LIFEATT_GOLD));
		
		PackObjContainer container = ItemBag.Instance.Container;
		int Key_Hero_Num = container.GetSameItemCount((short)LotteryManager.Instance.getHeroKeyID());
		HeroKeyLabel.text = Convert.ToString(Key_Hero_Num);
		int Key_Dragon_Num = container.GetSameItemCount((short)LotteryManager.Instance.getDragonKeyID());
		DragonKeyLabel.text = Convert.ToString(Key_Dragon_Num);		
		
		
		BtnPlace_Hero.transform.Find("title1").localScale = new Vector3(28f,28f,0f);
		BtnPlace_Dragon.transform.Find("title2").localScale = new Vector3(28,28,0);
		BtnPlace_God.transform.Find("title3").localScale = new Vector3(28,28,0);
		
	}
		
	/// <summary>
	/// Same tooltips as the content block: bracketed hex codes colour the text after them.
	/// </summary>
	void OnShowDragonTip()
    {
		string content = "[18AADB]"+Localization.GetString("lottery_key_dragon");
        content = content + "\n\n[CC6600]"+Localization.GetString("lottery_key_dragon_tip");
		content = content + "\n\n[FFCC00]"+Localization.GetString("price")+"  0";
				
		UITextTip.Instance.ShowText(content);
    }
	
	void OnShowHeroTip()
    {
		string content = "[18AADB]"+Localization.GetString("lottery_key_hero");
        content = content + "\n\n[CC6600]"+Localization.GetString("lottery_key_hero_tip");
		content = content + "\n\n[FFCC00]"+Localization.GetString("price")+"  0";
		
		
		UITextTip.Instance.ShowText(content);
    }
	
	void OnShowGoldTip()
    {
		string content = "[18AADB]"+Localization.GetString("tips_coin");
                
		UITextTip.Instance.ShowText(content);
    }
	
	void OnShowCrystalTip()
    {
		string content = "[18AADB]"+Localization.GetString("tips_crystal");
                
		UITextTip.Instance.ShowText(content);
    }
	
	
}
