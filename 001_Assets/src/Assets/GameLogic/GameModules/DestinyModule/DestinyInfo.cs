using System.Collections.Generic;
using CProto;

namespace Assets.GameLogic.GameModules.DestinyModule
{
    /// <summary>
    /// The destiny stones of every role the server has sent, keyed by role id.
    /// </summary>
    public class DestinyInfo
    {
        public Dictionary<uint, DestinyStonePkg> DestinyStoneInfo { get; private set; }

        public DestinyInfo(Dictionary<uint, DestinyStonePkg> info)
        {
            DestinyStoneInfo = info;
        }
    }

    /// <summary>
    /// The server's answer to placing a stone: result (0 for success), role, wheel, slot and the stone now there.
    /// </summary>
    public class DestinyInster
    {
        public byte Result;
        public uint RoleId;
        public byte Type;
        public byte Position;
        public DestinyStoneItemObj itemObj;

        public DestinyInster(byte result, uint roleId, byte type, byte position, DestinyStoneItemObj obj)
        {
            Result = result;
            RoleId = roleId;
            Type = type;
            Position = position;
            itemObj = obj;
        }
    }

    /// <summary>
    /// The server's answer to removing a stone: result (0 for success), role, wheel and slot.
    /// </summary>
    public class DestinyRemove
    {
        public byte Result;
        public uint RoleId;
        public byte Type;
        public byte Position;

        public DestinyRemove(byte result, uint roleId, byte type, byte position)
        {
            Result = result;
            RoleId = roleId;
            Type = type;
            Position = position;
        }
    }
}
