/*
 * A container slot's object: its item row, base ID and slot, with a tip text built from the row.
 */
using Assets.Core;
using Assets.GameLogic.Data;
using UnityEngine;

namespace Assets.GameLogic.GameModules.PackModule
{
    /// <summary>
    /// An object held in a container slot: its item row, item ID and slot.
    /// </summary>
    public class PackObject
    {
        public enum DetailType
        {
            UseableItem = 2,
            Package = 3,
            Drawing = 6,
            Blood = 8,
        }

        public static class itemQuality
        {
            public const int normal = 0;
        }

        public ItemData Data { get; set; }
        public uint BaseID { get; set; }
        public byte Pos { get; set; }

        /// <summary>
        /// Needs BaseID set first; it reads the row through the manager with the ID cast to short.
        /// </summary>
        public virtual void Initialize()
        {
            Data = Module<PackObjManager>.Instance.GetItemData((short)BaseID);
        }

        /// <summary>
        /// Sets both the row and BaseID from it, so data must not be null.
        /// </summary>
        public virtual void Initialize(ItemData data)
        {
            Data = data;
            BaseID = (uint)data.ID;
        }

        public virtual string GetTipText()
        {
            // A quality colour tag from GameDefines, then the name, a blank line and the
            // description in a fixed colour; Data must be set.
            return string.Format("[{0}]{1}\n\n[CC6600]{2}", NGUITools.EncodeColor(GameDefines.QualityTextColor(Data.quality)), Data.name, Data.description);
        }
    }
}
