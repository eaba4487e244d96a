using Assets.GameLogic.Data;

namespace Assets.GameLogic.GameModules.BuddyModule
{
    /// <summary>
    /// A role the barracks can recruit.
    /// </summary>
    public class BarrackRole
    {
        public RoleBaseParam BaseParam { get; private set; }

        public BarrackRole(RoleBaseParam baseParam)
        {
            BaseParam = baseParam;
        }
    }
}
