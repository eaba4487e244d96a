/*
 * Shows one worn-tattoo slot of the current role and handles drops onto it. WearTattooCell.Reset
 * compares the slot's Index with the role's TattooContainer capacity: slots inside it show a
 * tattoo's icon, description, level and attribute value, or stay empty, and slots past it are
 * locked. A double click sends TattooOff to TattooModule. Dropping another worn cell moves a
 * tattoo, and dropping a bag cell puts one on after a check that no other worn tattoo has the same
 * attribute. Each of these actions also clears TattooBagView's update cell.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using Assets.Core;
using Assets.Core.Helper;
using Assets.GameLogic;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.PackModule;
using CProto;
using Assets.GameLogic.GameModules.DungeonModule;
using Assets.GameLogic.GameModules.BarrackCampModule;
using Assets.GameLogic.GameModules.TattooModule;
using Assets.GameLogic.GameModules.TattooModule.DataModel;

public class WearTattooCell : IconCell
{
	public UILabel LevelLabel;
	public UILabel levelTattoo;
    public UISprite bgHL;
	
	private int _levelLimit;
    static int _originLevel = 20;

	#region Interface
	
	public PackObject CellObject { get; set; }
	
    public bool Locked { get; set; }
	
	#endregion
	
    void Awake()
    {
        bgHL.enabled = false;
		levelTattoo.enabled = false;
    }
	
    public void Reset(PackObject obj)
    {
		// Index must be set before Reset, as WearTattooTable does; Index 3 gives 3*5+20 = 35.
		_levelLimit = Index * 5 + _originLevel;	
		
		Player player = TattooBagView.Instance.GetCurrentRole();
		// With no current role, the cell is left as it was.
		if(player != null)
		{
			PackObjContainer container = player.TattooContainer;
			if(Index < container.Capacity)
			{			
				CellObject = obj;			
				Locked = false;			
				if (obj == null)
				{	
					IconSprite.enabled = false;
					NameLabel.enabled = false;
					levelTattoo.enabled = false;
					LevelLabel.enabled = false;
				}
				else 
				{
					// A position mismatch is only logged; the object is still shown.
					if (obj.Pos != Index)	
						Debug.LogError("Error Item Pos.");				
					
					IconSprite.enabled = true;
					IconSprite.spriteName = PackObjManager.GetItemIcon(obj.Data.iconID);
					// obj is expected to be a TattooObj; its ExData, quality, Level and attribute
					// value fill the labels.
					TattooObj tattoo = obj as TattooObj;
					NameLabel.enabled = true;
				    NameLabel.text = tattoo.ExData.desc;
				    NameLabel.color = GameDefines.QualityTextColor(tattoo.Data.quality);
					levelTattoo.enabled = true;
					levelTattoo.text = string.Format("Lv.{0}",tattoo.Level);
					LevelLabel.enabled = true;
					LevelLabel.text = string.Format("+{0}" , tattoo.GetAttribValue());
				}
			}
			else
			{				
				LockCell(_levelLimit);			
			}
		}
    }

    public override bool IsSelectable()
	{
		// A locked slot is selectable even with no object; an empty open slot is not.
		return CellObject != null || Locked;
	}
	
	public override bool IsDragable()
	{
        if (this.CellObject == null)
            return false;

        return true;
	}
	
    /// <summary>
    /// The level limit argument is not used here, and the level label is hidden.
    /// </summary>
    void LockCell(int levelLimit)
	{
		Locked = true;
		CellObject = null;
		LevelLabel.enabled = false;
		IconSprite.enabled = true;
		IconSprite.spriteName = "tactics_lock";
        NameLabel.enabled = false;
		levelTattoo.enabled = false;
	}

    protected override void OnCellClick()
	{
		if(CellObject != null)
		{
			string text = CellObject.GetTipText();
            // Passes this GameObject and the name OnCellDoubleClick, so the tip's take-off action
            // reaches the handler below.
            UITextTip.Instance.ShowText(text, Localization.GetString("role_tattoooff"), gameObject, "OnCellDoubleClick");
		}
	}

    protected override void OnCellDoubleClick()
	{
		if(CellObject != null)
		{
			uint dwroleid = TattooBagView.Instance.GetCurrentRole().RoleDynamicInfo.m_dwRoleID;
			var module = Module<TattooModule>.Instance;
            module.TattooBag.TattooOff(-1, Index, dwroleid);
			
			// The update cell is cleared after take-off whether or not it held this tattoo.
			TattooUpdateCell cell = TattooBagView.Instance.UpdateCell;
			cell.Reset(null);
		}
	}
}

public class WearTattooDropSlot : IconDropSlot
{
    private WearTattooCell _cell;

    #region Overrides

    void Start()
    {
        _cell = GetComponent<WearTattooCell>();
    }

    protected override bool CanDropIn(IconCell cell)
    {
        bool result = false;

        // With its own cell, the slot accepts another worn cell or a bag cell only when it is
        // unlocked; without one, it accepts only worn cells.
        if (_cell)
        {
            if (cell is WearTattooCell)
                result = (cell != _cell && !_cell.Locked);
            else if (cell is TattooBagCell)
                result = !_cell.Locked;
        }
        else {
            if (cell is WearTattooCell)
                result = true;
        }
        return result;
    }

    protected override void OnDropedIn(IconCell cell)
    {
        uint dwroleid = TattooBagView.Instance.GetCurrentRole().RoleDynamicInfo.m_dwRoleID;
        var module = Module<TattooModule>.Instance;

        // Without its own cell, a drop that CanDropIn accepted does nothing here.
        if (_cell)
        {
            if (cell is WearTattooCell)// 移动纹身
            {
                if (cell != _cell && !_cell.Locked)
                {
                    module.DoMoveTattoo((byte)cell.Index, (byte)_cell.Index, dwroleid);
                    TattooUpdateCell updatecell = TattooBagView.Instance.UpdateCell;
                    updatecell.Reset(null);
                }
            }
            else if (cell is TattooBagCell)// 穿上纹身
            {
				Player player = TattooBagView.Instance.GetCurrentRole();
				if(player != null)
				{
					PackObject[] objs = player.TattooContainer.Objects;
					TattooObj tattoo1 = ((cell as TattooBagCell).CellObject) as TattooObj;
					TattooObj tattoo2 = (_cell.CellObject) as TattooObj;
					string text = null;
                    // Stops at the first worn tattoo with the incoming attribute. It warns unless
                    // that tattoo is the one in this slot, so swapping in a tattoo with the same
                    // attribute is allowed.
                    for (int i = 0; i < objs.Length; ++i)
                    {
						TattooObj t = objs[i] as TattooObj;
                        if (t != null && t.Attribute == tattoo1.Attribute)
						{
							if (t != tattoo2)
								text = Localization.GetString("tattoo_tattoo_duplicated_attrib");
                            break;
						}
                    }
                    if (text != null)
                    {
						UIMsgCenter.Warning(text);
						return;
					}

                    // A locked slot passes -1 in place of its index.
                    module.TattooBag.TattooOn(cell.Index, _cell.Locked ? -1 : _cell.Index, dwroleid);

                    TattooUpdateCell updatecell = TattooBagView.Instance.UpdateCell;
                    updatecell.Reset(null);
                }
            }
        }
    }

    #endregion
}
