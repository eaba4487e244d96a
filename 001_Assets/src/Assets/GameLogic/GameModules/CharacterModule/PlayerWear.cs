/*
 * Adds the worn-equipment container, looked up in PackObjManager by the role ID from the current
 * RoleDynamicInfo.
 */
using Assets.Core;
using Assets.GameLogic.GameModules.PackModule;

namespace Assets.GameLogic.GameModules.CharacterModule
{
    public partial class Player
    {
        public PackObjContainer WearContainer
        {
            get { return Module<PackObjManager>.Instance.GetContainer(PackObjManager.WearContainer, RoleDynamicInfo.m_dwRoleID, true); }
        }
    }
}
