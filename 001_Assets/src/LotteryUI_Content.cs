/*
 * Runs one prize wheel of the lottery screen. The pool chosen by the static CurrentUI fills an
 * IPTextPicker, and BtnOne both starts and stops a spin. OnOneTime checks bag space, keys and
 * crystal, then startLottery sends the hunt request and Update scrolls the cycler. When
 * LotteryHuntResult turns 0, BtnOne becomes a stop button. Pressing it sets isCountFinish, and on
 * the next Update pickMyLottery centres the wheel on the prize. LotteryStopedListener then shows
 * the result dialog and restores the start state, while the Mini flags let a minimized-mode close
 * wait for a running spin.
 */
using UnityEngine;
using System;
using System.Text;
using Assets.Core;
using Assets.Core.Helper;
using Assets.GameLogic;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.PackModule;
using Assets.GameLogic.GameModules.ItemBagModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.LotteryManager;
using Assets.GameLogic.GameModules.ActivityModule;

public class LotteryUI_Content : MonoBehaviour {
	
	public enum ScrollDirection
	{
		Increase = 0,
		Decrease = 1,
	}
	
	public static LotteryUI_Content Instance;
	
	public UIDisableButton BtnBack;
	public UIDisableButton BtnOne;
	public UIDisableButton BtnClose;
	public UILabel LabelOne;		

	public GameObject BtnTen;		
	public GameObject DialogResult;
	public GameObject BtnGotoLoterry;
	
	public UILabel DialogResult_Title;
	public UILabel DialogResult_Name;
	public UILabel DialogResult_Contine;
	
	public UISlicedSprite DialogResult_Sprite;
	public UISlicedSprite DialogResult_IconBg;
	public UISlicedSprite SpriteDialogBlackBG;
	
	public UILabel GoldLabel;
	public UILabel CrystalLabel;
	public UILabel HeroKeyLabel;
	public UILabel DragonKeyLabel;
	
	public UILabel TipLabel;
	public UISlicedSprite TipDiamond;
	public UISlicedSprite TipKey;
	
	public UITexture textureBG1;
	public UITexture textureBG2;
	public UITexture textureBG3;
	public UITexture textureBG4;
	
	public UILabel leftTitle;
	public UILabel leftDescription;
	public UISlicedSprite spriteLeftTitle;
	
	/// <summary>
	/// Set by LotteryUI_Main before this block is shown. getData, changeBG and OnOneTime branch on
	/// it, and any other value keeps the previous pool and costs.
	/// </summary>
	public static int CurrentUI;
	//1=hero
	//2=dragon
	//3=god
	//4=goldCountry

	private uint Gold_Num;
	private uint Crystal_Num;
	/// <summary>
	/// Key counts cached by RefreshMoney. OnOneTime reads them to choose between the key and
	/// crystal paths, so they are only as fresh as the last refresh.
	/// </summary>
	private int Key_Hero_Num;
	private int Key_Dragon_Num;
	/// <summary>
	/// Crystal price of one spin for the current pool, set by changeBG and compared with the
	/// player's LIFEATT_GOLD attribute in OnOneTime.
	/// </summary>
	private int Crystal_Cost_Num;
	
	/// <summary>
	/// PresentID is the prize id reported by LotteryManager, and PresentIndex is its slot in
	/// treasureItem, found by pickMyLottery.
	/// </summary>
	public int PresentID;
	public int PresentIndex;
	/// <summary>
	/// Pool copied from LotteryManager by getData; only the first treasureItemNum entries are read.
	/// </summary>
	public CProto.TreasureItem[] treasureItem;
	public int treasureItemNum;
	
	public IPTextPicker picker;
	public IPCycler targetCycler;
	public ScrollDirection scrollDirection;
	/// <summary>
	/// isStartLottery keeps Update scrolling the wheel. isCountFinish is a one-frame signal from
	/// OnOneTime that makes the next Update finish the spin.
	/// </summary>
	public bool isStartLottery = false;
	public int timeCount = 0;
	public bool isCountFinish = false;
	public int maxCount = 0;
	/// <summary>
	/// True when the current pool has items; OnOneTime ignores presses while it is false.
	/// </summary>
	public bool Using = false;
	public GameObject arrowSprite;
	
	/// <summary>
	/// True while BtnOne starts a spin and false while it stops one. Update clears it when the hunt
	/// result arrives, and LotteryStopedListener sets it back.
	/// </summary>
	public bool isSwichBtnLottery = true;
	TweenRotation tr;
	
	bool isClose;

	/// <summary>
	/// Amount handed to targetCycler.Scroll on each frame while a spin runs.
	/// </summary>
	public const float ScrollSpeed = 0.85f;

	AudioControl audio1, audio2;
	
	
	
	/// <summary>
	/// Set by pickMyLottery so that LotteryStopedListener reacts only to the stop that ends a spin.
	/// </summary>
	bool isShow = false;
	
	/// <summary>
	/// Cleared for the rest of this component's life when the player ticks the check box in the
	/// crystal cost dialog.
	/// </summary>
	private bool _notifyCostCrystal = true;
	/// <summary>
	/// Shared hunt status where -1 means nothing pending. Update treats 0 as the go-ahead and
	/// resets it to -1, so the switch to stop mode runs once per spin.
	/// </summary>
	public static int LotteryHuntResult = -1;
	
	/// <summary>
	/// MiniStopWhellCloseUI asks for the block to close as soon as the running spin ends.
	/// MiniWhelliing marks a spin started while the activity view is minimized.
	/// </summary>
	bool MiniStopWhellCloseUI  = false;
	bool MiniWhelliing = false;
	// Use this for initialization
	void Start () {
		
		// Fills the currency and key labels once; OnUIToggle refreshes them again on every open.
		RefreshMoney();
		
		// Tints the backdrop sprite black at 0.6 alpha.
		SpriteDialogBlackBG.color = new Color(0f,0f,0f,0.6f);
		leftTitle.transform.localScale = new Vector3(25,25,1);
		
		DialogResult_Name.transform.localScale = new Vector3(22,22,1);
		DialogResult_Name.lineWidth = 200;
		
						
	}
	
	/// <summary>
	/// Passing true starts a 0.08 s ping-pong tween that rocks the arrow between 200 and 170
	/// degrees on z. Passing false replaces it with a zero-length tween to 180 and snaps the
	/// rotation there as well.
	/// </summary>
	private void ArrowAnimationStart(bool start){
		
		if(start)
		{
			tr = TweenRotation.Begin(arrowSprite, 0.08f, Quaternion.Euler(0f, 0f, 170f));
			tr.from = new Vector3(0f, 0f, 200f);
			tr.style = UITweener.Style.PingPong;
			tr.method = UITweener.Method.EaseOut;
		}
		else{
			tr = TweenRotation.Begin(arrowSprite, 0f, Quaternion.Euler(0f, 0f, 180f));
			arrowSprite.transform.localRotation = Quaternion.Euler(0f,0f,180f);
		}			
	}
	
	
	private void Awake(){
		if(targetCycler == null)
		{
			return;
		}
	}
		
	void Update(){
		if(targetCycler != null)
		{
			// Runs every frame of a spin, so isCountFinish is held false here until OnOneTime ends
			// the spin.
			if(isStartLottery)
			{				
				isCountFinish = false;
				targetCycler.Scroll(ScrollSpeed);				
				// The hunt reply has come in. BtnOne is re-enabled with the stop caption and the
				// money labels are re-read.
				if(LotteryHuntResult == 0){
					isSwichBtnLottery = false;
					LotteryHuntResult = -1;
					BtnOne.EnableButton(true,string.Empty);					
					LabelOne.text = Localization.GetString("worldmap_stop");					
					RefreshMoney();					
					// A close requested while minimized stops the spin at once instead of waiting
					// for a press, because OnOneTime now takes its stop branch.
					if(MiniStopWhellCloseUI)
					{
						OnOneTime();
					}
				}
			}
		}
		// One-shot end of a spin, triggered by OnOneTime's stop branch. Both looping sounds stop
		// before pickMyLottery chooses the prize slot.
		if(isCountFinish && targetCycler != null)
		{
			audio1.Stop();
			audio2.Stop();
			isCountFinish = false;
			ArrowAnimationStart(false);			
			pickMyLottery();	
			MiniWhelliing = false;
			
		}
		
		
	}
	
	/// <summary>
	/// Fills the result dialog's icon, quality background and name for the prize id from
	/// LotteryManager, and moves the picker to the prize's slot. The search covers getTreasureNum()
	/// entries and stops at the first match, so for a pool A,B,B and prize B, PresentIndex is 1. If
	/// no item data is found, the dialog and picker keep their old content but the wheel still
	/// centres and stops.
	/// </summary>
	void pickMyLottery(){
		PresentID = LotteryManager.Instance.getPresentID();
		ItemData itemStatic = PackObjManager.Instance.GetItemData((short)PresentID);
		if( itemStatic != null)
		{
			DialogResult_Sprite.spriteName = PackObjManager.GetItemIcon(itemStatic.iconID);
			DialogResult_IconBg.color = GameDefines.QualityBGColor(itemStatic.quality);
			DialogResult_Name.text = itemStatic.name;
			
			for(int i=0;i<LotteryManager.Instance.getTreasureNum();i++){
				if( treasureItem[i].m_dwItemId == PresentID )
				{
					PresentIndex = i;
					Debug.LogWarning("PresentIndex:"+PresentIndex);
					picker.ResetPickerAtContentIndex(PresentIndex);
					break;
				}
			}
						
		}
		Debug.LogWarning("Present:"+PresentID);
		targetCycler.CenterOnChild();						
		targetCycler.ScrollWheelStartOrStop(false);			
		// Arms LotteryStopedListener for the stop that follows.
		isShow = true;
		Debug.Log("LotteryUI_Content:Count Finished");
	}
	
	/// <summary>
	/// Shows the result of a finished spin. Guarded by isShow, it acts once after each
	/// pickMyLottery. It unlocks the three buttons, plays the result sound, opens the dialog and
	/// returns BtnOne to start mode.
	/// </summary>
	void LotteryStopedListener()
	{
		
		if(isShow)
		{
			
			
			isShow = false;
			BtnOne.Enabled = true;
			BtnOne.EnableButton(true,string.Empty);
			BtnBack.Enabled = true;
			BtnBack.EnableButton(true,string.Empty);
			BtnClose.Enabled = true;
			BtnClose.EnableButton(true,string.Empty);
			AudioManager.Instance.PlayEffect("E29", false);
			DialogResult.SetActiveRecursively(true);
			DialogResult_Contine.text = Localization.GetString("lottery_continue_label");
			LotteryUI_Content.LotteryHuntResult = -1;
			isSwichBtnLottery = true;
			LabelOne.text = Localization.GetString("lottery_onetime");
			Debug.Log("LotteryUI_Content:LotteryStopedListener");
			Debug.Log("LotteryUI_Content:"+picker.CurrentLabelTitle);
			// For a close requested mid-spin, the dialog is hidden again at once and the block is
			// toggled shut.
			if(MiniStopWhellCloseUI)
			{
				MiniStopWhellCloseUI = false;
				DialogResult.SetActiveRecursively(false);
				MainUI.Instance.ToggleUIBlock("LotteryUI_Content");	
			}
			
						
		}			
	}
	
	void LotterySelectionListener()
	{
		
	}
	
	void LotteryCenterListener()
	{
		
	}
	
	
	/// <summary>
	/// Called with the block's new state; nothing happens on close. On open, CloseUI is removed and
	/// re-added so repeated opens keep a single subscription. The pool is then reloaded, any old
	/// result dialog is hidden, and labels and backgrounds are refreshed.
	/// </summary>
	public void OnUIToggle(UIBlock ui)
	{
		
		if ( ui.Opened ) {
			if (ActivityManager.Instance.isMinimized) {
                MainUI.Instance.MiniCloseUIEvent -= CloseUI;
                MainUI.Instance.MiniCloseUIEvent += CloseUI;
            }
			
			isSwichBtnLottery = true;
            // Must run before any spin, since it sets Using and the pool that pickMyLottery
            // searches.
            getData();
			DialogResult.SetActiveRecursively(false);
			RefreshMoney();
			changeBG();
			
		}else{
		
		}
		
		
	}
	
	/// <summary>
	/// Handler for the minimized-mode close event. It unsubscribes at once, so a later event will
	/// not call it again.
	/// </summary>
	public void CloseUI()
	{
				
		MainUI.Instance.MiniCloseUIEvent -=  CloseUI;
		// Stopping mid-spin goes through OnOneTime's stop branch. Before the server reply
		// arrives, Update takes that branch once the reply comes in.
		if(MiniWhelliing)
		{
			MiniStopWhellCloseUI = true;	
			if(!isSwichBtnLottery)
			{
				OnOneTime();
			}
		}
		else
		{
			// With no spin running, the block closes straight away.
			MainUI.Instance.ToggleUIBlock("LotteryUI_Content");
		}		
	}
	
	/// <summary>
	/// Applies the look and price of the pool in CurrentUI. Pools 1 and 2 show a key icon and
	/// format tip1 with the crystal cost and a key count of 1. Pools 3 and 4 hide the key and
	/// format tip2 with the cost alone. Exactly one of the four backgrounds stays active, and a
	/// value outside 1 to 4 changes nothing.
	/// </summary>
	public void changeBG(){
		if(CurrentUI == 1)
		{
						
			Crystal_Cost_Num = LotteryManager.Instance.getGoldPerTime1();
			TipLabel.text = string.Format(Localization.GetString("lottery_onetime_tip1"),Crystal_Cost_Num,1);			
			TipKey.gameObject.SetActiveRecursively(true);
			TipKey.spriteName = "key_hero";
			DialogResult_Title.text = Localization.GetString("lottery_result_hero");
			
			textureBG1.gameObject.SetActiveRecursively(true);
			textureBG2.gameObject.SetActiveRecursively(false);
			textureBG3.gameObject.SetActiveRecursively(false);
			textureBG4.gameObject.SetActiveRecursively(false);
			
			
			leftTitle.text = Localization.GetString("lottery_hero_title1");
			leftDescription.text = Localization.GetString("lottery_description1_1");
			leftTitle.color = new Color(0.9019608f,0.6784314f,0.25490198f);
			
		}
		else if(CurrentUI == 2)
		{
			Crystal_Cost_Num = LotteryManager.Instance.getGoldPerTime2();
			TipLabel.text = string.Format(Localization.GetString("lottery_onetime_tip1"),Crystal_Cost_Num,1);			
			TipKey.gameObject.SetActiveRecursively(true);
			TipKey.spriteName = "key_dragon";
			DialogResult_Title.text = Localization.GetString("lottery_result_dragon");
			
			textureBG1.gameObject.SetActiveRecursively(false);
			textureBG2.gameObject.SetActiveRecursively(true);
			textureBG3.gameObject.SetActiveRecursively(false);
			textureBG4.gameObject.SetActiveRecursively(false);
						
			leftTitle.text = Localization.GetString("lottery_dragon_title1");
			leftDescription.text = Localization.GetString("lottery_description1_2");
			leftTitle.color = new Color(0.5803922f,0.047058824f,0.7294118f);
			
			
		}
		else if(CurrentUI == 3)
		{
			Crystal_Cost_Num = LotteryManager.Instance.getGoldPerTime3();
			TipLabel.text = string.Format(Localization.GetString("lottery_onetime_tip2"),Crystal_Cost_Num);			
			TipKey.gameObject.SetActiveRecursively(false);
			DialogResult_Title.text = Localization.GetString("lottery_result_god");
			
			textureBG1.gameObject.SetActiveRecursively(false);
			textureBG2.gameObject.SetActiveRecursively(false);
			textureBG3.gameObject.SetActiveRecursively(true);
			textureBG4.gameObject.SetActiveRecursively(false);
						
			leftTitle.text = Localization.GetString("lottery_god_title1");
			leftDescription.text = Localization.GetString("lottery_description1_3");
			leftTitle.color = new Color(0.8666667f,0.21568628f,0f);
			
			
		}
		else if(CurrentUI == 4)
		{
			Crystal_Cost_Num = LotteryManager.Instance.getGoldPerTime4();
			TipLabel.text = string.Format(Localization.GetString("lottery_onetime_tip2"),Crystal_Cost_Num);			
			TipKey.gameObject.SetActiveRecursively(false);
			DialogResult_Title.text = Localization.GetString("lottery_result_goldCountry");
			
			textureBG1.gameObject.SetActiveRecursively(false);
			textureBG2.gameObject.SetActiveRecursively(false);
			textureBG3.gameObject.SetActiveRecursively(false);
			textureBG4.gameObject.SetActiveRecursively(true);
						
			leftTitle.text = Localization.GetString("lottery_goldCountry_title1");
			leftDescription.text = Localization.GetString("lottery_description1_4");
			leftTitle.color = new Color(0.8666667f,0.21568628f,0f);
			
			
		}
	}
	
	/// <summary>
	/// Copies the pool for CurrentUI from LotteryManager and rebuilds the picker to match. The
	/// picker is trimmed from the front down to five elements, and those five are overwritten with
	/// treasureItem 0 to 4. Entries from index 5 on are inserted after them; for 8 items, inserts
	/// go to 5, 6 and 7. The fixed loop reads the first five entries, so a non-empty pool is
	/// expected to hold at least five items.
	/// </summary>
	public void getData(){
		if(CurrentUI == 1)
		{
		  	treasureItem = LotteryManager.Instance.getTreasureItem1();
			treasureItemNum = LotteryManager.Instance.getTreasureNum1();						
		}
		else if(CurrentUI == 2)
		{
		  	treasureItem = LotteryManager.Instance.getTreasureItem2();
			treasureItemNum = LotteryManager.Instance.getTreasureNum2();			
		}
		else if(CurrentUI == 3)
		{
			
		  	treasureItem = LotteryManager.Instance.getTreasureItem3();
			treasureItemNum = LotteryManager.Instance.getTreasureNum3();						
		}
		else if(CurrentUI == 4)
		{
			
		  	treasureItem = LotteryManager.Instance.getTreasureItem4();
			treasureItemNum = LotteryManager.Instance.getTreasureNum4();						
		}
		
		// Comma-joined prize names built only for the warning log, with a leading comma, for
		// example ",A,B".
		string m_dwItemId = string.Empty;
		
		for(int i=0;i<treasureItemNum;i++){
			ItemData itemStatic = PackObjManager.Instance.GetItemData((short)treasureItem[i].m_dwItemId);
			m_dwItemId = m_dwItemId+","+itemStatic.name;
		}
		
		Debug.LogWarning(m_dwItemId);
				
		// An empty pool leaves the picker untouched and makes OnOneTime ignore presses through
		// Using.
		if(treasureItemNum <= 0)
		{
			Using = false;
		}
		else
		{
			Using = true;			
			int TestLabel = picker.getElementCount();
			
			while(TestLabel>5)
			{
				picker.RemoveElementAtIndex(0);
				TestLabel = picker.getElementCount();
			}
			
			for(int i=0;i<5;i++)
			{				
				ItemData itemStatic = PackObjManager.Instance.GetItemData((short)treasureItem[i].m_dwItemId);
				picker.EditElement(i,itemStatic.name,string.Empty,PackObjManager.GetItemIcon(itemStatic.iconID),"tactics_itemHL","icon_frame1","icon_bg",Convert.ToString(itemStatic.quality));				
			}

			for(int i=5;i<treasureItemNum;i++)
			{				
				ItemData itemStatic = PackObjManager.Instance.GetItemData((short)treasureItem[i].m_dwItemId);
				picker.InsertElement(i,itemStatic.name,string.Empty,PackObjManager.GetItemIcon(itemStatic.iconID),"tactics_itemHL","icon_frame1","icon_bg",Convert.ToString(itemStatic.quality));
			}
			
			
		}
		
	}
	
	/// <summary>
	/// Re-reads the player's currencies and key counts. LIFEATT_COPPER feeds the gold label and
	/// LIFEATT_GOLD feeds the crystal label; OnOneTime checks LIFEATT_GOLD against the crystal
	/// cost. The key counts are kept in fields because OnOneTime reads them.
	/// </summary>
	public void RefreshMoney()
	{
		Player player = CharacterManager.Instance.MasterPlayer();
		GoldLabel.text = DRAVEVANHelper.ShortenNumberString(player.GetAttribute(CProto.CONSTANT.LIFEATT_COPPER));		
		CrystalLabel.text = DRAVEVANHelper.ShortenNumberString(player.GetAttribute(CProto.CONSTANT.LIFEATT_GOLD));
		
		PackObjContainer container = ItemBag.Instance.Container;
		Key_Hero_Num = container.GetSameItemCount((short)LotteryManager.Instance.getHeroKeyID());
		HeroKeyLabel.text = Convert.ToString(Key_Hero_Num);
		Key_Dragon_Num = container.GetSameItemCount((short)LotteryManager.Instance.getDragonKeyID());
		DragonKeyLabel.text = Convert.ToString(Key_Dragon_Num);		
		
	}
	
	/// <summary>
	/// Starts one spin, setting MiniWhelliing only in minimized mode so CloseUI knows to wait. The
	/// same clip plays as two looping effects, kept in audio1 and audio2 so Update can stop both.
	/// BtnOne stays locked until the hunt reply and Back and Close until the result dialog. The
	/// request for pool CurrentUI goes out before the wheel and arrow start, and isStartLottery
	/// hands scrolling to Update.
	/// </summary>
	public void startLottery()
	{
		if(ActivityManager.Instance.isMinimized)
		{
			MiniWhelliing = true;
		}
				
		AudioClip audioClip1 = ResourceMgr.Load("Audio/Effect/E28") as AudioClip;		
		AudioClip audioClip2 = ResourceMgr.Load("Audio/Effect/E28") as AudioClip;
		
		audio1 = AudioManager.Instance.PlayEffect(audioClip1, 0.1f, true);		
		audio2 = AudioManager.Instance.PlayEffect(audioClip2, 0.2f, true);
		
		Awake();
		BtnOne.Enabled = false;
		BtnOne.EnableButton(false,string.Empty);
		BtnBack.Enabled = false;
		BtnBack.EnableButton(false,string.Empty);
		BtnClose.Enabled = false;
		BtnClose.EnableButton(false,string.Empty);
		
		LotteryManager.Instance.LotteryHuntSend(CurrentUI, 0);
		
		targetCycler.ScrollWheelStartOrStop(true);
		
		ArrowAnimationStart(true);		
		isStartLottery = true;					
	}
	
	/// <summary>
	/// Handler for BtnOne, which starts or stops a spin depending on isSwichBtnLottery. Starting
	/// checks a free bag slot first, then a hero or dragon key for pools 1 and 2, then crystal
	/// against Crystal_Cost_Num. A full bag offers the item bag instead. A key on hand or a crystal
	/// price asks for confirmation, and the spin then starts from that dialog's callback.
	/// </summary>
	public void OnOneTime(){
		
		if(Using)
		{
			if(isSwichBtnLottery)
			{
				PackObjContainer container = ItemBag.Instance.Container;
				if(container.GetEmptyCount() <= 0)
				{
					UIMsgCenter.MsgBox(Localization.GetString("autobattle_bagfull"), UIMsgBox.ButtonType.YESNO, EnsureTransfer);
					return ;			
				}
				
				
				if(CurrentUI == 1)
				{
					// With no key on hand, pools 1 and 2 fall through to the crystal check like
					// pools 3 and 4.
					if(Key_Hero_Num >= 1)
					{
						ShowCostKeyHero();
						return;
					}
					
				}
				else if(CurrentUI == 2)
				{
					if(Key_Dragon_Num >= 1)
					{
						ShowCostKeyDragon();
						return;
					}
				
				}
				else if(CurrentUI == 3)
				{	
					
				}
				
								
				Player player = CharacterManager.Instance.MasterPlayer();
				uint crystal = player.GetAttribute(CProto.CONSTANT.LIFEATT_GOLD);
				// With 40 crystal and a cost of 50 the lack dialog opens. With 60 the confirmation
				// shows unless its box was ticked earlier.
				if( crystal < Crystal_Cost_Num)
				{						
					ShowLackCrystal();
					return;
				}
				else if( _notifyCostCrystal )
				{				
					ShowCostCrystal();
				}
				else
				{
					startLottery();
				}			
			}
			else
			{
				// Stop branch: scrolling in Update ends, and the finish runs on the next frame.
				isStartLottery = false;				
				isCountFinish = true;
			}	
			
		}
		
	}
	
	public void ShowCostKeyHero()
    {
        UIMsgCenter.MsgBox(Localization.GetString("lottery_cost_key_hero"), UIMsgBox.ButtonType.YESNO, OnCostKeyHero, null, Localization.GetString("yes"), null, null);
    }

    public void OnCostKeyHero(UIMsgBox.Result result)
    {
        // ResultID 0 is the dialog's yes button; the other callbacks use the same test.
        if ( (int)result.ResultID == 0 )
		{
            startLottery();            
        }
    }
	
	public void ShowCostKeyDragon()
    {
        UIMsgCenter.MsgBox(Localization.GetString("lottery_cost_key_dragon"), UIMsgBox.ButtonType.YESNO, OnCostKeyDragon, null, Localization.GetString("yes"), null, null);
    }

    public void OnCostKeyDragon(UIMsgBox.Result result)
    {
        if ( (int)result.ResultID == 0 )
		{
            startLottery();            
        }
    }
	
	public void ShowCostCrystal()
    {
        UIMsgCenter.MsgBox(Localization.GetString("lottery_cost_crystal"), UIMsgBox.ButtonType.YESNO_CHECK, OnCostCrystal, null, Localization.GetString("yes"), null, null);
    }

    public void OnCostCrystal(UIMsgBox.Result result)
    {
        if ( (int)result.ResultID == 0 )
		{
            // Ticking the box skips this dialog for later spins.
            if ( result.Checked )
			{
                _notifyCostCrystal = false;
            }            
            startLottery();            
        } 
    }
	
	public void ShowLackCrystal()
    {
        UIMsgCenter.MsgBox(Localization.GetString("generic_lack_crystal"), UIMsgBox.ButtonType.YESNO, OnLackCrystal, null, Localization.GetString("generic_button_charge"), null, null);
    }
	
	public void OnLackCrystal(UIMsgBox.Result result)
    {
        if ( (int)result.ResultID == 0 )
		{
            MainUI.Instance.ShowUIBlock("Recharge");
        }
    }
	
	/// <summary>
	/// Yes on the bag-full dialog opens the item bag; no spin starts either way.
	/// </summary>
	private void EnsureTransfer(UIMsgBox.Result result)
	{
		if ((int)result.ResultID == 0)
		{
			MainUI.Instance.ToggleUIBlock("ItemBagUI");
		}
	}
	
	/// <summary>
	/// Back and Close both toggle the LotteryUI_Main block.
	/// </summary>
	public void OnBack(){
		MainUI.Instance.ToggleUIBlock("LotteryUI_Main");
	}
	
	public void OnClose(){
		MainUI.Instance.ToggleUIBlock("LotteryUI_Main");
	}
	
	/// <summary>
	/// Only hides the result dialog; the wheel stays on the prize.
	/// </summary>
	public void OnContinue(){
		DialogResult.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Bracketed hex codes recolour the label text that follows them. The price line is fixed at 0.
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
