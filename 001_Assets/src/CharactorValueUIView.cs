/*
 * Loads the data behind the wealth attribute view and hands it to the list. In Awake the view
 * publishes itself as Instance and reads attribute board entries for ids 1 to WealthTypeCount,
 * skipping ids without data. Each time its UI block opens, it passes that data to the list, which
 * reads current values.
 */
using System.Collections.Generic;
using Assets.Core;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.CharacterModule;
using CProto;
using UnityEngine;

public class MasterAttributeData
{
public int ID;
public string Name;
public string IconName;
public string Function;
public string Output;
}

public class CharactorValueUIView : MonoBehaviour
{
#region Public members

public const int WealthTypeCount = 12;
public static CharactorValueUIView Instance;
public CharactorValueList List;
#endregion

#region Private memebers

private List<MasterAttributeData> _info = new List<MasterAttributeData>();
#endregion

#region Public methods


void Awake ()
{
    Instance = this;
	CreateData();
}
void Start () 
{
}

public void OnUIToggle(UIBlock ui)
{
	if (ui.Opened)
	{
		InitialList();
	}
	else
	{
	}
}

private void CreateData()
{
    _info.Clear();
    for (int i = 1; i <= WealthTypeCount; i++)
    {
        MasterAttributeData data = new MasterAttributeData();
        // Ids are cast to short for the lookup, and entries that are not AttributeboardData are
        // also skipped.
        AttributeboardData ad = Module<CharacterManager>.Instance.AttributeDataManager.GetData((short)i) as AttributeboardData;
        if (ad != null)
        {
            data.ID = ad.ID;
            data.Name = ad.attributeName;
            data.IconName = ad.iconName;
            data.Function = ad.function;
            data.Output = ad.output;
            _info.Add(data);
        }        
    }
}

private void InitialList()
{
    // With no loaded entries, the list keeps whatever children it already had.
    if (_info.Count > 0)
    {
        List.InitialList(_info);
    }
}

public void HLCell(CharactorValueItem item)
{
	List.HLCell(item);
}

void OnDestroy()
{
    _info.Clear();
}
#endregion
}
