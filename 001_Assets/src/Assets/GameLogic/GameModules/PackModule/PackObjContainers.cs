/*
 * Keeps containers by type and owner object and builds pack objects from item IDs. GetContainer
 * finds or makes a container under a 64-bit key. The pack object info handler, which the
 * constructor registers through the partial method, resizes and fills one container per message.
 * CreatePackObj picks the object class from the tables an ID appears in and copies a server
 * PackObj's slot, time and mosaic fields onto the result.
 */
using System;
using System.Collections.Generic;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.GameOnlineModule;
using CProto;

namespace Assets.GameLogic.GameModules.PackModule
{
    /// <summary>
    /// The containers, kept by container type and owner (CMD_PACKOBJ_INFOSC refills one), and the
    /// pack objects made from item IDs.
    /// </summary>
    public partial class PackObjManager
    {
        /// <summary>
        /// Container type values for GetContainer; the bag value matches ContainerTypes.BAG.
        /// </summary>
        public const int BagContainer = 1;
        public const int WearContainer = 2;

        private Dictionary<long, PackObjContainer> _containers = new Dictionary<long, PackObjContainer>();

        partial void RegisterContainerMsg()
        {
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_PACKOBJ_INFO, OnPackObjInfo);
        }

        public PackObjContainer GetContainer(int type, uint objectID, bool create)
        {
            // The type goes in the high 32 bits and the owner ID in the low 32, so no two pairs
            // share a key: type 1 with owner 5 gives 4294967301.
            long key = ((long)type << 32) | objectID;
            PackObjContainer container;
            // Without create, a missing container gives null.
            if (!_containers.TryGetValue(key, out container) && create)
            {
                container = new PackObjContainer((byte)type, objectID);
                // A new container starts with capacity 0 until a server message sizes it.
                container.Reset(0);
                _containers[key] = container;
            }
            return container;
        }

        /// <summary>
        /// Equipment is every item that has an equipment row; its count byte is the forge level.
        /// Returns null for an ID missing from the item table.
        /// </summary>
        public PackObject CreatePackObj(PackObj obj)
        {
            // The base ID is cast to short, the key type of the item tables.
            PackObject packObj = CreatePackObj((short)obj.m_dwBaseID, obj.m_bNum);
            if (packObj != null)
            {
                packObj.Pos = obj.m_bPos;
                // Time fields are copied only onto an ItemObj, and mosaic fields only onto an
                // EquipObj.
                ItemObj item = packObj as ItemObj;
                if (item != null)
                {
                    item.TimeFlag = obj.m_nTimeFlag;
                    item.StartTime = obj.m_nStartTime;
                    item.AllTime = obj.m_nAllTime;
                }
                EquipObj equip = packObj as EquipObj;
                if (equip != null)
                {
                    equip.m_stMosaicItems = obj.m_stMosaicItems;
                    equip.m_stMosaicItems_arraylen = obj.m_stMosaicItems_arraylen;
                }
            }
            return packObj;
        }

        public PackObject CreatePackObj(short id, byte num)
        {
            ItemData data = GetItemData(id);
            if (data == null)
            {
                return null;
            }
            // Tattoo is checked before equipment, so an ID found in both tables becomes a
            // TattooObj; an ID in neither becomes an ItemObj with num as its count.
            if (GetTattooData(id) != null)
            {
                TattooObj tattoo = new TattooObj();
                tattoo.Initialize(data);
                tattoo.Level = num;
                return tattoo;
            }
            if (GetEquipData(id) != null)
            {
                EquipObj equip = new EquipObj();
                equip.Initialize(data);
                equip.Level = num;
                // Starts with an empty mosaic array; the overload taking a server PackObj fills
                // it.
                equip.m_stMosaicItems = new MosaicItemObj[0];
                return equip;
            }
            ItemObj item = new ItemObj();
            item.Initialize(data);
            item.Count = num;
            return item;
        }

        private void OnPackObjInfo(ref byte[] data, int msgLen)
        {
            CMD_PACKOBJ_INFOSC info = new CMD_PACKOBJ_INFOSC();
            info.Decode(ref data, 0, msgLen);
            PackObjContainer container = GetContainer(info.m_bConType, info.m_dwObjectID, true);
            // Each message first resizes the container to the sent capacity, then sets its objects
            // from the message array and its length.
            container.Reset(info.m_bCapacity);
            container.SetObjects(info.m_astPackObj, info.m_astPackObj_arraylen);
        }
    }
}
