/*
 * One selectable cell in a shop list. Init fills the labels and icon and highlights the cell whose
 * GameObject name equals the first item id. ClickItem makes the clicked cell the only highlighted
 * sibling. Cells are matched by GameObject name, which must be the item id as text, because
 * ClickItem parses it into DestinyShopUIView._curitemId.
 */
using UnityEngine;
using System;
using Assets.GameLogic.GameModules.ItemModule;
using Assets.Core;

public class DestinyShopUICell : MonoBehaviour {
	public UILabel Name;
	public UILabel needNumber;
	public UILabel Attribute;
	public UISprite Bg;
	public  UISprite Icon;
	public  UISprite Checkmark;
	private const string Highlight = "tactics_itemHL";
	private const string NotHighlight = "tactics_itemNormal";
	
	/// <summary>
	/// Static, so every cell shares it: it holds the id from the most recent Init, and _curClick
	/// holds the name of the last clicked cell.
	/// </summary>
	public  static string clickID ="0";
	public static string _curClick = string.Empty;
	private int myid;
	private string clickHead;
	void Start () {
		// A sibling whose Start has not run yet has a null clickHead, so ClickItem treats it as
		// not selected.
		clickHead = this.gameObject.name;
	}
	
	void ClickItem(GameObject itemid)
	{
		// int.Parse throws if the clicked object's name is not an integer.
		DestinyShopUIView._curitemId = int.Parse(itemid.name);
		_curClick = itemid.name;
		// Walks every child of the parent, including this cell, so each child must carry a
		// DestinyShopUICell.
		foreach (Transform child in this.gameObject.transform.parent)
		{
			if(child.GetComponent<DestinyShopUICell>().clickHead == _curClick)
			{
				child.GetComponent<DestinyShopUICell>().Checkmark.enabled = true;
				child.GetComponent<DestinyShopUICell>().Bg.spriteName = Highlight;
				continue;
			}
			else if(child.GetComponent<DestinyShopUICell>().clickHead != _curClick)
			{
				child.GetComponent<DestinyShopUICell>().Checkmark.enabled = false;
				child.GetComponent<DestinyShopUICell>().Bg.spriteName = NotHighlight;
			}
		}
	}
	
	public void Init (string name, string needNum,  string att, string icon, int firstId)
	{
		Name.text = name;
		needNumber.text = needNum;
		Attribute.text = att;
		Icon.spriteName = icon;
		clickID = firstId.ToString();
		//如果名字和物品id不同
		if(this.gameObject.name != firstId.ToString())
		{
			Checkmark.enabled = false;
			Bg.spriteName = NotHighlight;
		}
		else if(this.gameObject.name == firstId.ToString())
		{
			Checkmark.enabled = true;
			Bg.spriteName = Highlight;
		}
	}
}
