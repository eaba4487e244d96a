/*
 * Holds one role's server data on a Unity component. SetRoleInfo swaps in the RoleDynamicInfo and
 * the role table row, derives the display name from the info, and raises the change events. The
 * getters read fields or attribute slots of that same stored info, and every attribute getter goes
 * through GetAttribute by CONSTANT index. The tattoo and wear containers are fetched from
 * PackObjManager by this role's ID, so they follow whatever info was set last.
 */
using System.Text;
using Assets.Core;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.PackModule;
using CProto;
using UnityEngine;

namespace Assets.GameLogic.GameModules.CharacterModule
{
    /// <summary>
    /// A role in the game: its server info (ID, name, LIFEATT_ attribute values), its role table row
    /// and its worn equipment. Raises PlayerInfoChangeEvent when its info changes.
    /// </summary>
    public partial class Player : MonoBehaviour
    {
        public delegate void PlayerInfoChange(Player player);

        public event PlayerInfoChange PlayerInfoChangeEvent;

        /// <summary>
        /// Starts as a fresh instance so the getters have an object to read before SetRoleInfo
        /// runs.
        /// </summary>
        private RoleDynamicInfo _roleDynamicInfo = new RoleDynamicInfo();

        public RoleDynamicInfo RoleDynamicInfo
        {
            get { return _roleDynamicInfo; }
        }

        public RoleBaseParam RoleBaseInfo { get; private set; }

        public string Name { get; private set; }

        public void SetRoleInfo(RoleDynamicInfo info, RoleBaseParam baseInfo)
        {
            _roleDynamicInfo = info;
            RoleBaseInfo = baseInfo;
            Name = Encoding.UTF8.GetString(info.m_szName);
            // Also renames the GameObject, so the scene hierarchy shows the role name.
            name = Name;
            FireChangeEvent();
        }

        public uint GetAttribute(CONSTANT attribute)
        {
            int index = (int)attribute;
            // Out-of-range indexes yield 0 instead of throwing: with an 8-slot array, index 8 or
            // any negative index returns 0.
            return index >= 0 && index < _roleDynamicInfo.m_adwAttr.Length ? _roleDynamicInfo.m_adwAttr[index] : 0;
        }

        public uint GetRoleID()
        {
            return _roleDynamicInfo.m_dwRoleID;
        }

        public uint GetBaseId()
        {
            return _roleDynamicInfo.m_dwBaseID;
        }

        public PackObjContainer TattooContainer
        {
            get { return Module<PackObjManager>.Instance.GetContainer(TattooModule.TattooModule.TattooWearContainer, GetRoleID(), true); }
        }

        /// <summary>
        /// The tip shown for the role: its name and level.
        /// </summary>
        public string GetPlayerTips()
        {
            return Name + "\nLv." + GetAttribute(CONSTANT.LIFEATT_LEVEL);
        }

        public uint GetRoleDBID()
        {
            return GetAttribute(CONSTANT.LIFEATT_GUID);
        }

        public uint Strength()
        {
            return GetAttribute(CONSTANT.LIFEATT_STRENGTH);
        }

        public uint Intelligence()
        {
            return GetAttribute(CONSTANT.LIFEATT_INTELLIGENCE);
        }

        public uint SkillValue()
        {
            return GetAttribute(CONSTANT.LIFEATT_SKILL);
        }

        public uint HP()
        {
            return GetAttribute(CONSTANT.LIFEATT_HP);
        }

        public uint MaxHP()
        {
            return GetAttribute(CONSTANT.LIFEATT_HPMAX);
        }

        public void FireChangeEvent()
        {
            if (PlayerInfoChangeEvent != null)
            {
                PlayerInfoChangeEvent(this);
            }
            // Per-player listeners run first, then the CharacterManager-wide notification for any
            // player.
            CharacterManager.Instance.FireChangeEvent(this);
        }
    }
}
