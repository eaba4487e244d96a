/*
 * Loads binary data tables through DataManager and checks field values, keys and edge cases. The
 * cases are a table cut short by 20 bytes, a table loaded twice, and a table name that does not
 * exist. The truncated copy is written to its own temporary folder, which is removed in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Assets.Core.DataManager;
using Assets.GameLogic.Data;
using UnityEngine;
using Xunit;

public class DataTableTests
{
    [Fact]
    public void J05_DataTables()
    {
        var boss = new DataManager<BossAdviseData>();
        boss.Load("Data/BossAdviseData");
        var advice = (BossAdviseData)boss.GetData(102);
        Assert.Equal("Forge your armour to +8", advice.forge);
        Assert.Equal("The Swamp Witch poisons the front row", advice.boss);
        // Record 103 exists but its forge text is empty.
        Assert.Equal("", ((BossAdviseData)boss.GetData(103)).forge);
    }

    [Fact]
    public void TruncatedTrailingRecordIsDropped()
    {
        byte[] whole = File.ReadAllBytes(Path.Combine(Resources.Root, "Data/EquipForgeData.bytes"));
        string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        try
        {
            // The copy drops the last 20 bytes of the real table, enough to cut off its third
            // record. whole[..(whole.Length - 20)] throws if the file is shorter than 20 bytes.
            File.WriteAllBytes(Path.Combine(dir, "Forge.bytes"), whole[..(whole.Length - 20)]);
            var forge = new DataManager<EquipForgeData>();
            // The path has no .bytes extension, and a full path to a temporary folder loads as
            // well as a resource path like "Data/DungeonData".
            forge.Load(Path.Combine(dir, "Forge"));
            // Only the two whole records load: id 3 is missing while record 2 still reads
            // rank7Crystal 14.
            Assert.Equal(2, forge.Data.Count);
            Assert.Null(forge.GetData(3));
            Assert.Equal(14, ((EquipForgeData)forge.GetData(2)).rank7Crystal);
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void MissingKeysAndTables()
    {
        var dungeons = new DataManager<DungeonData>();
        dungeons.Load("Data/DungeonData");
        // Loading the same table twice still leaves 5 entries, so a reload does not duplicate
        // keys.
        dungeons.Load("Data/DungeonData");
        Assert.Equal(5, dungeons.Data.Count);
        Assert.Null(dungeons.GetData(99));

        List<object> keys = null;
        dungeons.GetKeyList(ref keys);
        // Keys come back as boxed shorts in order 1 to 5, so comparing against ints would fail.
        Assert.Equal(new object[] { (short)1, (short)2, (short)3, (short)4, (short)5 }, keys);

        var none = new DataManager<DungeonData>();
        // A table name that does not exist leaves Data empty and GetData returns null, with no
        // exception.
        none.Load("Data/NoSuchTable");
        Assert.Empty(none.Data);
        Assert.Null(none.GetData(1));
    }
}
