namespace Assets.GameLogic.GameModules.BattleFormation
{
    /// <summary>
    /// A battle formation: the role standing in each of its slots, 0 for an empty slot.
    /// </summary>
    public class BattleFormation
    {
        private uint[] _roles;

        public BattleFormation(int slotCount)
        {
            _roles = new uint[slotCount];
        }

        public uint GetRole(int index)
        {
            return _roles[index];
        }

        /// <summary>
        /// Puts newRoleID in the slot at index; if it already stood in another slot, oldRoleID takes
        /// that slot instead.
        /// </summary>
        public void Swap(int index, uint oldRoleID, uint newRoleID)
        {
            for (int i = 0; i < _roles.Length; i++)
            {
                if (i != index && newRoleID != 0 && _roles[i] == newRoleID)
                {
                    _roles[i] = oldRoleID;
                }
            }
            _roles[index] = newRoleID;
        }
    }

    /// <summary>
    /// One slot of a formation as a cell shows it.
    /// </summary>
    public class FormationSlot
    {
        public int Index;
        public uint PlayerRoleID;
    }
}
