/*
 * Reads the bag container that PackObjManager holds under BagContainer with owner 0, and sends
 * requests about it. Lookups scan Container.Objects, which is fetched afresh on each access. The
 * move, wear, take-off and destroy methods each build one packet and send it on the main
 * connection without changing the container locally.
 */
using System;
using System.Collections.Generic;
using Assets.Core;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.PackModule;
using CProto;

namespace Assets.GameLogic.GameModules.ItemBagModule
{
    /// <summary>
    /// The master's bag: lookups over its container and the requests that move, wear, take off and
    /// destroy its objects. The server answers each with the new container content.
    /// </summary>
    public class ItemBag
    {
        public static ItemBag Instance
        {
            get { return Module<ItemBag>.Instance; }
        }

        private ItemBag()
        {
        }

        public PackObjContainer Container
        {
            get { return Module<PackObjManager>.Instance.GetContainer(PackObjManager.BagContainer, 0, true); }
        }

        public int GetItemCountByID(int id)
        {
            // The ID is cast to short, so IDs above 32767 wrap; for example, 40000 becomes -25536.
            return Container.GetSameItemCount((short)id);
        }

        public ItemObj GetItemByID(int id)
        {
            // Returns null both when no object has the ID and when the first match is not an
            // ItemObj.
            return GetPackObjectByID(id) as ItemObj;
        }

        public PackObject GetPackObjectByID(int id)
        {
            foreach (PackObject obj in Container.Objects)
            {
                // Null slots are skipped, and the first object with the table ID wins.
                if (obj != null && obj.Data.ID == id)
                {
                    return obj;
                }
            }
            return null;
        }

        public List<ItemObj> GetDrawingDict()
        {
            List<ItemObj> drawings = new List<ItemObj>();
            foreach (PackObject obj in Container.Objects)
            {
                ItemObj item = obj as ItemObj;
                // Collects every drawing item in slot order.
                if (item != null && item.IsDrawing())
                {
                    drawings.Add(item);
                }
            }
            return drawings;
        }

        /// <summary>
        /// True when a timed item is past its start time plus its duration, in Unix seconds.
        /// </summary>
        public bool CheckItemTime(PackObject obj)
        {
            ItemObj item = obj as ItemObj;
            // Items with TimeFlag 0 never expire. With StartTime 1000 and AllTime 600, an item
            // counts as expired from second 1601.
            return item != null && item.TimeFlag != 0 && DateTimeOffset.UtcNow.ToUnixTimeSeconds() > (long)item.StartTime + item.AllTime;
        }

        public void MoveItem(byte srcPos, byte dstPos)
        {
            CMD_PACKOBJ_MOVECS cmd = new CMD_PACKOBJ_MOVECS();
            cmd.Cmd = (int)CmdID.NTF_PACKOBJ_MOVE;
            cmd.m_bSrcPos = srcPos;
            cmd.m_bDstPos = dstPos;
            GameOnlineManager.MainConnection.SendMsg(cmd);
        }

        public void EquipOn(int bagPos, int equipPos, uint roleID)
        {
            CMD_EQUIP_ONCS cmd = new CMD_EQUIP_ONCS();
            cmd.Cmd = (int)CmdID.NTF_EQUIP_ON;
            // Positions are cut to a byte, so a value of 256 is sent as 0.
            cmd.m_bBagPos = (byte)bagPos;
            cmd.m_bEquipPos = (byte)equipPos;
            cmd.m_dwRoleID = roleID;
            GameOnlineManager.MainConnection.SendMsg(cmd);
        }

        public void EquipOff(int bagPos, int equipPos, uint roleID)
        {
            CMD_EQUIP_OFFCS cmd = new CMD_EQUIP_OFFCS();
            cmd.Cmd = (int)CmdID.NTF_EQUIP_OFF;
            // The bag position goes out as a full int here, unlike the byte in EquipOn.
            cmd.m_nBagPos = bagPos;
            cmd.m_bEquipPos = (byte)equipPos;
            cmd.m_dwRoleID = roleID;
            GameOnlineManager.MainConnection.SendMsg(cmd);
        }

        public void DestroyItem(uint baseID, byte pos)
        {
            CMD_PACKOBJ_DESTROYCS cmd = new CMD_PACKOBJ_DESTROYCS();
            cmd.Cmd = (int)CmdID.NTF_PACKOBJ_DESTROY;
            cmd.m_dwBaseID = baseID;
            cmd.m_bPos = pos;
            GameOnlineManager.MainConnection.SendMsg(cmd);
        }
    }
}
