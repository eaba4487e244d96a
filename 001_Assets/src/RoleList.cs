/*
 * Builds the role column of the forge screen: one cell per character wearing at least one item,
 * plus a final bag cell when the item bag holds any equipment. Selecting a cell records
 * _selectedIndex, sets the static Em_Job, and refills EquipForge's equip list from that character
 * or from the bag. ForgePanel reads SelectedIndex, Players, BagContainer and CellTable to walk to
 * the next forgeable item, and uses GetSelectedRoleID and SelectedRole to address forge requests.
 */
using System;
using System.Collections.Generic;
using Assets.Core;
using Assets.GameLogic;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.BuddyModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.ItemBagModule;
using Assets.GameLogic.GameModules.PackModule;
using UnityEngine;
using Player = Assets.GameLogic.GameModules.CharacterModule.Player;

public class RoleList : MonoBehaviour
{
	public enum MASTERJOB
	{
		MT = 0,
		MAGIC = 1,
		BAG = 2
	}

	/// <summary>
	/// Read by ForgePanel.Reset. Occupations not listed in OnCellSelected leave the previous value
	/// in place.
	/// </summary>
	public static MASTERJOB Em_Job;

	public CellTable CellTable;

	private int _selectedIndex;

	private PackObjContainer _bagContainer;

	private List<Player> _players = new List<Player>();

	public List<Player> Players
	{
		get
		{
			return _players;
		}
	}

	public int SelectedIndex
	{
		get
		{
			return _selectedIndex;
		}
	}

	public PackObjContainer BagContainer
	{
		get
		{
			return _bagContainer;
		}
	}

	/// <summary>
	/// The cell count is the number of characters plus one for the bag. Example: the master and two
	/// buddies wearing items, plus a bag holding equipment, give four cells with the bag at index
	/// 3. Cell 0 is then selected; with no cells, both the equip list and the forge panel are
	/// cleared. _selectedIndex is not reset here.
	/// </summary>
	public void RefreshView()
	{
		_players.Clear();
		Player player = CharacterManager.Instance.MasterPlayer();
		if (player.WearContainer.GetObjectCount() > 0)
		{
			_players.Add(player);
		}
		List<Player> buddys = BuddyManager.Instance.BuddyTeam.GetBuddys();
		foreach (Player item in buddys)
		{
			if (item.WearContainer.GetObjectCount() > 0)
			{
				_players.Add(item);
			}
		}
		PackObjContainer container = ItemBag.Instance.Container;
		if (ContainEquip(container))
		{
			_bagContainer = container;
		}
		else
		{
			_bagContainer = null;
		}
		CellTable.SetCellCount(_players.Count + ((_bagContainer != null) ? 1 : 0));
		UIDraggablePanel component = GetComponent<UIDraggablePanel>();
		component.ResetPosition();
		for (int i = 0; i < _players.Count; i++)
		{
			IconCell cell = CellTable.GetCell(i);
			Player player2 = _players[i];
			cell.EnableDrag(false);
			cell.IconSprite.alpha = 1f;
			cell.EventReceiver = base.gameObject;
			cell.Select(false);
			ResetRole(player2, cell);
		}
		if (_bagContainer != null)
		{
			IconCell cell2 = CellTable.GetCell(_players.Count);
			cell2.EnableDrag(false);
			cell2.IconSprite.alpha = 1f;
			cell2.EventReceiver = base.gameObject;
			cell2.Select(false);
			ResetBagRole(cell2);
		}
		IconCell cell3 = CellTable.GetCell(0);
		if ((bool)cell3)
		{
			cell3.Select(true);
			return;
		}
		EquipForge.Instance.EquipList.Clear();
		EquipForge.Instance.ForgePanel.Clear();
	}

	private void ResetBagRole(IconCell cell)
	{
		cell.IconSprite.spriteName = "autobattle_bag";
		cell.NameLabel.text = Localization.GetString("mainui_bag");
	}

	/// <summary>
	/// True as soon as any object in the bag is an EquipObj.
	/// </summary>
	private bool ContainEquip(PackObjContainer bag)
	{
		foreach (PackObject @object in bag.Objects)
		{
			EquipObj equipObj = @object as EquipObj;
			if (equipObj != null)
			{
				return true;
			}
		}
		return false;
	}

	private void ResetRole(Player player, IconCell cell)
	{
		cell.IconSprite.spriteName = CharacterManager.GetCharacterIcon(player.RoleBaseInfo.iconID);
		cell.NameLabel.text = player.RoleBaseInfo.shortName;
		UISprite component = cell.transform.Find("IconQuality").GetComponent<UISprite>();
		// The background color is chosen from roleType − 1.
		component.color = GameDefines.QualityBGColor((int)(player.RoleBaseInfo.roleType - 1));
	}

	/// <summary>
	/// Any index at or past Players.Count means the bag cell. Occupations 1, 2, 4, 7 and 8 map to
	/// MT, and 3, 5 and 6 map to MAGIC.
	/// </summary>
	private void OnCellSelected(int index)
	{
		_selectedIndex = index;
		if (index < _players.Count)
		{
			Player player = _players[index];
			RoleBaseParam playerData = CharacterManager.Instance.GetPlayerData((short)player.GetBaseId());
			if (playerData.ocupation == 1 || playerData.ocupation == 2 || playerData.ocupation == 4 || playerData.ocupation == 7 || playerData.ocupation == 8)
			{
				Em_Job = MASTERJOB.MT;
			}
			if (playerData.ocupation == 3 || playerData.ocupation == 5 || playerData.ocupation == 6)
			{
				Em_Job = MASTERJOB.MAGIC;
			}
			EquipForge.Instance.EquipList.ResetList(player);
		}
		else
		{
			Em_Job = MASTERJOB.BAG;
			EquipForge.Instance.EquipList.ResetList(_bagContainer);
		}
	}

	/// <summary>
	/// A selected character keeps its list and reacts through ResetListOnBagContainerChg; with the
	/// bag selected, the whole list is rebuilt from _bagContainer.
	/// </summary>
	public void OnBagContainerReset()
	{
		if (_selectedIndex < _players.Count)
		{
			Player player = _players[_selectedIndex];
			EquipForge.Instance.EquipList.ResetListOnBagContainerChg(player);
		}
		else
		{
			EquipForge.Instance.EquipList.ResetList(_bagContainer);
		}
	}

	/// <summary>
	/// The bag cell has no role, so it falls back to the master player's ID; SelectedRole reports
	/// false in that case.
	/// </summary>
	public uint GetSelectedRoleID()
	{
		if (_selectedIndex < _players.Count)
		{
			Player player = _players[_selectedIndex];
			return player.RoleDynamicInfo.m_dwRoleID;
		}
		return CharacterManager.Instance.MasterPlayer().RoleDynamicInfo.m_dwRoleID;
	}

	public bool SelectedRole()
	{
		if (_selectedIndex < _players.Count)
		{
			return true;
		}
		return false;
	}
}
