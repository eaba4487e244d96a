/*
 * Shows the master player's wealth attributes as a two-column grid of items.
 * CharactorValueList.InitialList grows or shrinks its child objects to the list size, fills each
 * item from a MasterAttributeData and keeps the items for highlighting. Clicking an item asks the
 * view to highlight only that item, then shows a tip built from its name, function and output
 * text. Item counts are read live from the master player by attribute id.
 */
using System.Collections.Generic;
using Assets.Core;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.PackModule;
using CProto;
using UnityEngine;

public class CharactorValueItem : MonoBehaviour
{
#region Public members

public UILabel NameLabel;
public UILabel CountLabel;
public UISprite Icon;
public UISlicedSprite HLBg;
#endregion

#region Private memebers

private MasterAttributeData _info;
#endregion

#region Public methods
public void ResetItem(MasterAttributeData data)
{
    HLCell(false);
    // A null entry only clears the highlight and keeps the previous _info and labels.
    if (data == null) 
    {
        return;
    }
    
    _info = data;
    NameLabel.text = data.Name;
    CountLabel.text = DRAVEVANHelper.ShortenNumberString(GetCount(data.ID));
    Icon.spriteName = data.IconName;
}
#endregion

#region Private methods

private void OnClick()
{
	// Goes through the view singleton so the list can unhighlight every other item.
	CharactorValueUIView.Instance.HLCell(this);

	
	// Each part comes from a localized format string with one placeholder, giving three lines:
	// name, function and output.
	string propositionValue = string.Format(Localization.GetString("value_name"), _info.Name);

	propositionValue += "\n" + string.Format(Localization.GetString("value_function"),  _info.Function);

	
	propositionValue += "\n" + string.Format(Localization.GetString("value_output"),  _info.Output);
	
	UITextTip.Instance.ShowText(propositionValue);
	
}


public void HLCell(bool isFlash)
{
	HLBg.enabled = isFlash;
}

private uint GetCount(int id)
{
    Player player = Module<CharacterManager>.Instance.MasterPlayer();
    // Ids 1 to 10 map to fixed attributes; any other id, such as 11 or 12, shows 0.
    switch (id)
    {
        case 1:
            return player.GetAttribute(CONSTANT.LIFEATT_GOLD);
        case 2:
            return player.GetAttribute(CONSTANT.LIFEATT_COPPER);
        case 3:
            return player.GetAttribute(CONSTANT.LIFEATT_CONTRIBUTION);
        case 4:
            return player.GetAttribute(CONSTANT.LIFEATT_SOULFORCE);
        case 5:
            return player.GetAttribute(CONSTANT.LIFEATT_SOULCOIN);
        case 6:
            return player.GetAttribute(CONSTANT.LIFEATT_BUDDYTOKEN);
        case 7:
            return player.GetAttribute(CONSTANT.LIFEATT_JULONG);
        case 8:
            return player.GetAttribute(CONSTANT.LIFEATT_DADI);
        case 9:
            return player.GetAttribute(CONSTANT.LIFEATT_REPUTATION);
        case 10:
            return player.GetAttribute(CONSTANT.LIFEATT_DESTINY_STONE_COUNT);
        default:
            return 0;    
    }
}

#endregion
}

public class CharactorValueList : MonoBehaviour
{
#region Public members

public GameObject CharactorValueItem;

#endregion

#region Private memebers

private List<CharactorValueItem> _items = new List<CharactorValueItem>();
#endregion

#region Public methods

public void InitialList(List<MasterAttributeData> list)
{
    _items.Clear();
    // The child count matches list.Count, including null entries. But i advances only for non-null
    // entries, so children past that count are not refilled here.
    ResetListCount(list.Count);
	
	int i = 0;
	foreach (MasterAttributeData info in list)
	{
		if (info != null)
		{
		    Transform trans = transform.GetChild(i);
            CharactorValueItem itemSc = trans.GetComponent<CharactorValueItem>();
		    itemSc.ResetItem(info);
            _items.Add(itemSc);
		    
			i++;
		}
	}
}
#endregion

#region Private methods

private void ResetListCount(int count)
{
    //add more cell if not enough
    while (transform.childCount < count)
    {
        GameObject go = NGUITools.AddChild(gameObject, CharactorValueItem);
        // An odd count after adding means the left column. Child 1 goes to (-120, 250), child 2 to
        // (120, 250) and child 3 to (-120, 150), with rows 100 apart.
        if (transform.childCount % 2 != 0)
        {
            go.transform.localPosition = new Vector3(-120, 250 - 100 * (transform.childCount / 2), 0);
        }
        else
        {
            go.transform.localPosition = new Vector3(120, 250 - 100 * (transform.childCount / 2 - 1), 0);
        }
    }
    
    //remove cell if too much
    while(count < transform.childCount )
    {
        // Removes children from the end with DestroyImmediate, so childCount drops within the
        // loop.
        GameObject go = transform.GetChild(transform.childCount - 1).gameObject;
        GameObject.DestroyImmediate(go);
    }
}

public void HLCell(CharactorValueItem item)
{
	foreach (CharactorValueItem cell in  _items)
	{
		if (cell != null)
		{
			if (cell == item)
			{
				cell.HLCell(true);	
			}
			else
			{
				cell.HLCell(false);
			}
		}
	}
}

void OnDestroy()
{
    _items.Clear();
}
#endregion
}
