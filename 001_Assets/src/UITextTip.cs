/*
 * Item tooltip sized to its text, its gem rows and its optional buttons. ShowText first removes
 * the previous extra "Ten" button and the old gem rows. It then measures the text against the
 * background borders and adds one 35-unit row for each mosaic item with a positive object ID. It
 * can also show the action button and, when tenNumber is 1 and itemNumber is at least 10, a cloned
 * second button named "Ten". Finally it widens the tip for the widest gem row, scales the
 * background and calls ShowTip. OnBtnClick uses the clicked object's name to set payTen before
 * sending the stored function name to the receiver.
 */
using UnityEngine;
using CProto;
using System.Collections.Generic;
using Assets.GameLogic.GameModules.PackModule;

/// <summary>
/// 装备道具气泡
/// </summary>
public class UITextTip : UITooltip
{
	public UILabel Text;
	public UISlicedSprite Background;
	public GameObject Button;
	public UILabel ButtonText;
	public UISprite PVPState;
	public GameObject CloseTips;
	public GameObject InlayObjt;
	public GameObject InlayItem;
	public List<MosaicItemObj> MosaicItems = new List<MosaicItemObj>();
	
	private GameObject _reciever;
	private string _functionName;
	private GameObject userTen;
	/// <summary>
	/// These statics are shared by every caller. ShowText records the item count when the Ten
	/// button appears, and OnBtnClick sets payTen when that button is used. Nothing here resets
	/// them.
	/// </summary>
	public static int itemNumberTen =0 ;
	public static bool payTen =false;

	public static UITextTip Instance = null;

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
		base.Start();
	}

	void Update()
	{
		_widgets = GetComponentsInChildren<UIWidget>();

		base.Update();
	}

	// 气泡使用在装备上。显示装备上面的宝石
	public void ShowText(string tooltipText , string btnText = null, GameObject eventReciever = null, string functionName = null, EquipObj equip = null ,bool stateShow = false, bool clostShow = false,bool changeColor = false, int tenNumber = 0,int itemNumber=0)
	{
		if(userTen != null)
        {
            GameObject.Destroy(userTen);
        }
		
		MosaicItems.Clear();
		
		
		//移除宝石
		while ( 0 < InlayObjt.transform.childCount)
		{
			GameObject go = InlayObjt.transform.GetChild(InlayObjt.transform.childCount - 1).gameObject;
			DestroyImmediate(go);
		}

		if (Text != null && !string.IsNullOrEmpty(tooltipText))
		{   
			if( Text != null ) Text.text = tooltipText;

			if (Background != null)
			{
				Transform t = Background.transform;
				Transform tt = Text.transform;
				Vector3 pos = tt.localPosition;
				Vector3 scale = tt.localScale;

				_size = Text.relativeSize;
				_size.x *= scale.x;
				_size.y *= scale.y;

				// Width is text width plus both borders plus twice the text's inset past the left
				// border. Example: text 100, borders 10 and 10, text at x 15 gives 100 + 20 + 10 =
				// 130.
				_size.x = _size.x + ((Background.border.x + Background.border.z) + (pos.x - Background.border.x) * 2);
				_size.y = _size.y + ((Background.border.y + Background.border.w) + (-pos.y - Background.border.y) * 2);
				_size.z = 1;
				
				if (clostShow)
				{
					Vector3 posd = CloseTips.transform.localPosition;
					posd.x = _size.x - 22;
					CloseTips.transform.localPosition = posd;
				}

				Color color = Color.white;
				if (changeColor)
				{
					color = new Color(0.8784314f, 0.63529414f, 0.63529414f);
				}

				//显示宝石
				int itemCount = 0;
				if (equip != null && equip.m_stMosaicItems.Length > 0)
				{
					for(int i = 0; i < equip.m_stMosaicItems.Length; i++)
					{
						// Empty slots and entries with object ID 0 get no row.
						if (equip.m_stMosaicItems[i] != null && equip.m_stMosaicItems[i].m_dwObjID > 0)
						{
							MosaicItems.Add(equip.m_stMosaicItems[i]);
							++itemCount;
						}
					}
					
					while(InlayObjt.transform.childCount < itemCount)
					{
						GameObject go = NGUITools.AddChild(InlayObjt.gameObject, InlayItem);
						go.transform.localPosition = new Vector3(0f, -35 * (InlayObjt.transform.childCount - 1), -50);
					}
					
					for (int i = 0; i < MosaicItems.Count; i++)
					{
						TipsDiamondItem diamondItem = InlayObjt.transform.GetChild(i).GetComponent<TipsDiamondItem>();
						diamondItem.ResetDiamond(MosaicItems[i]);
					}
					
					// With two gems and _size.y at 60, the height becomes 150 and the gem column
					// moves to y 70 - 150 = -80.
					_size.y += 35 * itemCount + 20;
					
					Vector3 initPos = InlayObjt.transform.localPosition;
					initPos.x = Text.transform.localPosition.x + 5;
					initPos.y = 35 * itemCount - _size.y;
					InlayObjt.transform.localPosition = initPos;
				}

				if (!string.IsNullOrEmpty(btnText))
				{
					_size.y += 50;
					Button.SetActiveRecursively(true);
					
					_reciever = eventReciever;
					_functionName = functionName;
					
					Vector3 btnXY = (Button.GetComponentsInChildren<UISlicedSprite>(true))[0].transform.localScale;
					_size.x = btnXY.x > _size.x ? btnXY.x : _size.x;
					Vector3 bpos = Button.transform.localPosition;
					bpos.x = _size.x / 2;
					
					if(tenNumber == 1 && itemNumber >= 10)
					{
						itemNumberTen = itemNumber;
							bpos.x = _size.x / 5;
							if(userTen != null && userTen.name == "Ten")
								GameObject.Destroy(userTen);
							userTen =(GameObject)GameObject.Instantiate(Button);
							userTen.transform.parent = Button.transform.parent;
							userTen.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
							userTen.transform.localPosition = new Vector3(_size.x / 1.2f, 30 - _size.y, bpos.z);
							userTen.transform.GetChild(1).GetComponent<UILabel>().text = Localization.GetString("item_USE"); 
							userTen.gameObject.name = "Ten"; 
					}
					else{
						if(userTen != null)
						{
							GameObject.Destroy(userTen);
						}
					}
					bpos.y = 30 - _size.y;
					Button.transform.localPosition = bpos;
					ButtonText.text = btnText;
				}
				
				Transform temp = InlayObjt.transform;
				float time = 0;

				// The widest gem row is its largest sprite width plus its description width. If
				// that exceeds the text width, the tip widens by the difference.
				foreach(Transform trans in temp)
				{
					UILabel bc = trans.GetComponent<TipsDiamondItem>().Desc;
					float bcsize = bc.relativeSize.x * bc.transform.localScale.x;
					foreach(Transform transform in trans)
					{
						UISprite sprite = transform.GetComponent<UISprite>();
						if (sprite != null)
						{
							float value = sprite.transform.localScale.x + bcsize;
							if (value > time)
							{
								time = value;
							}
						}
					}
				}

				float x = Text.relativeSize.x * scale.x;

				if (time > x)
				{
					_size.x += (time - x);
				}
	
				t.localScale = _size;
				
				ShowTip(true);
				Background.color = color;
				PVPState.enabled = stateShow;
				CloseTips.SetActiveRecursively(clostShow);
				
				if (string.IsNullOrEmpty(btnText))    //btnText为空
				{
					Button.SetActiveRecursively(false);
				}
			}
		}
		else
		{
			// Empty text or a missing Text label hides the tip, after the gem rows have already
			// been removed.
			ShowTip(false);
		}
	}
	
	void OnBtnClick(GameObject Name)
	{
		ShowTip(false);
		if (_reciever)
		{
			if(Name.name == "Ten")
			{
				// payTen is set only when a receiver exists, and the Ten clone is destroyed after
				// every click that has a receiver.
				payTen = true;
			}
			_reciever.SendMessage(_functionName);
			GameObject.Destroy(userTen);
		}
	}

	void CloseShowTips()
	{
		ShowTip(false);
	}
}
