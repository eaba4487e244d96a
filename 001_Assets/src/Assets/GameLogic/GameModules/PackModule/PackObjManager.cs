/*
 * Loads the item, equipment, gift, drug and tattoo tables when the module instance is made, then
 * registers the container message through the partial method. It looks up rows by item ID. Each
 * lookup returns null when the row isn't of the expected type, and CreatePackObj relies on this to
 * pick the object class.
 */
using System;
using Assets.Core;
using Assets.Core.DataManager;
using Assets.GameLogic.Data;

namespace Assets.GameLogic.GameModules.PackModule
{
    /// <summary>
    /// The item tables; with PackObjContainers.cs, the factory of pack objects and the containers.
    /// </summary>
    public partial class PackObjManager
    {
        private DataManager<ItemData> _itemData = new DataManager<ItemData>();
        private DataManager<EquipData> _equipData = new DataManager<EquipData>();
        private DataManager<GiftItemData> _giftItemData = new DataManager<GiftItemData>();
        private DataManager<drugData> _drugData = new DataManager<drugData>();
        private DataManager<TattooData> _tattooData = new DataManager<TattooData>();

        public static PackObjManager Instance
        {
            get { return Module<PackObjManager>.Instance; }
        }

        private PackObjManager()
        {
            _itemData.Load("Data/ItemData");
            _equipData.Load("Data/EquipData");
            _giftItemData.Load("Data/GiftItemData");
            _drugData.Load("Data/DrugData");
            _tattooData.Load("Data/TattooData");
            // Registered only after all five tables have loaded.
            RegisterContainerMsg();
        }

        partial void RegisterContainerMsg();

        public static string GetItemIcon(int iconID)
        {
            // Icon sprite name built from the icon ID, so 1203 gives item_1203.
            return "item_" + iconID;
        }

        public ItemData GetItemData(short id)
        {
            // The as cast gives null for a row of another type; the other lookups below work the
            // same way.
            return _itemData.GetData(id) as ItemData;
        }

        public EquipData GetEquipData(short id)
        {
            return _equipData.GetData(id) as EquipData;
        }

        public GiftItemData GetGiftItemData(short id)
        {
            return _giftItemData.GetData(id) as GiftItemData;
        }

        public TattooData GetTattooData(short id)
        {
            return _tattooData.GetData(id) as TattooData;
        }

        public drugData GetDrugData(short id)
        {
            return _drugData.GetData(id) as drugData;
        }
    }
}
