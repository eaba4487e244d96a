/*
 * Drives the relations screen. Opening subscribes to the manager's list refresh, hides the name
 * box and requests the friends list; each tab button requests its own list by its ViewType number.
 * Rows are rebuilt only when the list arrives in OnRefreshList, which also clears the highlighted
 * row. Closing unsubscribes and drops the selection.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Core;
using Assets.GameLogic.GameModules.RelationshipModule;

/// <summary>
/// The relations screen: one relation list at a time, its rows from the server, and the box that
/// asks for the name of a player to befriend.
/// </summary>
public class RelationshipUI : MonoBehaviour
{
	/// <summary>
	/// These numbers are sent as the list type byte in RequestRelationList, so each names a list to
	/// the manager.
	/// </summary>
	public enum ViewType
	{
		Friends = 0,
		Enemies = 1,
		Blacklist = 2,
		RecentContacts = 3
	}

	public static RelationshipUI Instance;

	public RelationshipList list;
	public RelationshipBox box;
	public ViewType currentView;

	private RelationshipItem _selectedItem;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Only one row is highlighted at a time; passing null just removes the highlight.
	/// </summary>
	public void SelectItem(RelationshipItem item)
	{
		if (_selectedItem != null)
		{
			_selectedItem.HideHL();
		}
		if (item != null)
		{
			item.HLItem();
		}
		_selectedItem = item;
	}

	public void OnUIToggle(UIBlock ui)
	{
		if (ui.Opened)
		{
			Module<RelationshipManager>.Instance.RefreshRelationListEventHandler += OnRefreshList;
			box.Show(false);
			ShowView(ViewType.Friends);
		}
		else
		{
			Module<RelationshipManager>.Instance.RefreshRelationListEventHandler -= OnRefreshList;
			SelectItem(null);
		}
	}

	private void OnRefreshList(List<PlayerInfoFriend> infos)
	{
		SelectItem(null);
		list.InitialList(infos, true);
	}

	private void ShowView(ViewType view)
	{
		currentView = view;
		Module<RelationshipManager>.Instance.RequestRelationList((byte)view);
	}

	void OnFriends()
	{
		ShowView(ViewType.Friends);
	}

	void OnEnemies()
	{
		ShowView(ViewType.Enemies);
	}

	void OnBlacklist()
	{
		ShowView(ViewType.Blacklist);
	}

	void OnRecentContacts()
	{
		ShowView(ViewType.RecentContacts);
	}

	void OnAddFriend()
	{
		box.ShowBox(Localization.GetString("relationship_add_friend"), gameObject, "OnAddFriendName");
	}

	void OnAddFriendName(string name)
	{
		if (!string.IsNullOrEmpty(name))
		{
			// Adding by name sends 0 as the player id.
			Module<RelationshipManager>.Instance.SendOp(0u, name, (byte)PlayerOpPlayer.ADD_FRIEND);
			box.Show(false);
		}
	}
}
