/*
 * Holds multiplayer state in static fields that the UI and the button handler write and read, plus
 * five per-instance table managers that turn table IDs into display values. read() must run before
 * any lookup, because every lookup reads these managers. The map lookups chain three tables: a
 * world-map row gives a dungeon ID (serverID), that dungeon gives its first monster group
 * (mongrp1), and the group supplies the resource path, name or level. The static fields outlive
 * any instance, so a fresh instance built per event shares them.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Core;
using CProto;
using Assets.Core.Helper;
using Assets.Core.Concurrent;
using Assets.GameLogic.GameModules.PackModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.Data;
using Assets.Core.DataManager;
using Assets.Core.Network;
using Assets.GameLogic.GameModules.ActivityModule;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.ItemBagModule;
using Assets.GameLogic.GameModules.CopyMapModule;
using Assets.GameLogic.GameModules.CopyMapModule.CopyMapModule;
using Assets.GameLogic.GameModules.GameObjModule;
using Assets.GameLogic.GameModules;

public class MultiplayerDate
{
    public static int useNumber;            // 已使用次数
    public static int MaxNumber;            // 使用次数的最大值
    public static int CheckPayMoney;        // 缴纳的绞金
    /// <summary>
    /// Activity ID sent with every room-list request; the multiplayer button sets it to 8.
    /// </summary>
    public static uint ActiveID = 0;
    public static string useLevel;

    public DataManager<WorldMapData> _worldmapData = new DataManager<WorldMapData>();
    public DataManager<DungeonData> _dungeonData = new DataManager<DungeonData>();
    public DataManager<MonsterGroupData> _monsterGroupData = new DataManager<MonsterGroupData>();
    public DataManager<ItemData> _itemData = new DataManager<ItemData>();
    public DataManager<ArmyRankData> _itemArmy = new DataManager<ArmyRankData>();
    public static uint typeRoomID = 0;                // 房间类型
    public static uint roomNumber = 0;                // 房间Number
    public static List<int> mapName = new List<int>();  //字段记录 type地图 id
    /// <summary>
    /// Set true when a room list is requested and reset to false when the panel closes.
    /// </summary>
    public static bool UIopen = false;
    public void read()
    { 
        _worldmapData.Load("Data/WorldMapData");
        _dungeonData.Load("Data/DungeonData");
        _monsterGroupData.Load("Data/MonsterGroupData");
        _itemData.Load("Data/ItemData");
        _itemArmy.Load("Data/ArmyRankData");
    }
    public string DataProcessing_army(int id)
    {
        string name;
        // The ID is cast to short, so values outside short range wrap. If GetData returns null or
        // another type, item is null and reading rankName throws.
        ArmyRankData item = _itemArmy.GetData((short)id) as ArmyRankData;
        name = item.rankName;  
        return name;
    }
    /// <summary>
    /// Maps each item ID to that item's quality in the same order, e.g. [101, 205] gives [quality
    /// of 101, quality of 205]; an empty list gives an empty result.
    /// </summary>
    public List<int> DataItemBg(List<int> itemID)
    {
        List<int> result=new List<int>();
        result.Clear();
        for (int i = 0; i < itemID.Count; i++)
        {
            ItemData item = _itemData.GetData((short)itemID[i]) as ItemData;
            result.Add(item.quality);
        }
        return result;
    }
    /// <summary>
    /// Returns the resource path of the first monster group of the dungeon that world-map row id
    /// points to; the UI stores it as the entry's pre value.
    /// </summary>
    public string DataProcessing(int id)
    {
        string pre;
        WorldMapData itemWorldMap = _worldmapData.GetData((short)id) as WorldMapData;  // 表己的读表
        DungeonData itemDungeon = _dungeonData.GetData(itemWorldMap.serverID) as DungeonData;
        MonsterGroupData itemMonster = _monsterGroupData.GetData(itemDungeon.mongrp1) as MonsterGroupData;
        pre = itemMonster.resPath;
        return pre;
    }
    public string DataProcessing_mName(int id)  // 副本宣传名字
    {
        string pre;
        WorldMapData itemWorldMap = _worldmapData.GetData((short)id) as WorldMapData;  // 表己的读表
        DungeonData itemDungeon = _dungeonData.GetData(itemWorldMap.serverID) as DungeonData;
        MonsterGroupData itemMonster = _monsterGroupData.GetData(itemDungeon.mongrp1) as MonsterGroupData;
        pre = itemMonster.name;
        return pre;
    }
    /// <summary>
    /// Same three-table chain as DataProcessing, ending in the monster group's level.
    /// </summary>
    public int DataProcessing_level(int id)  // 等级
    {
        int Level;
        WorldMapData itemWorldMap = _worldmapData.GetData((short)id) as WorldMapData;  // 表己的读表
        DungeonData itemDungeon = _dungeonData.GetData(itemWorldMap.serverID) as DungeonData;
        MonsterGroupData itemMonster = _monsterGroupData.GetData(itemDungeon.mongrp1) as MonsterGroupData;
        Level = itemMonster.level;
        return Level;
    }
    /// <summary>
    /// Reads only the world-map table, so it needs no dungeon or monster row.
    /// </summary>
    public string DataProcessing_map(int id)  
    {
        string map;
        WorldMapData itemWorldMap = _worldmapData.GetData((short)id) as WorldMapData;  // 表己的读表
        map = itemWorldMap.name;
        return map;
    }
}
