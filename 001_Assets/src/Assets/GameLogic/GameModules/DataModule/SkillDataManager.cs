/*
 * Loads the skill table once when constructed and returns rows by short ID, or null when the entry
 * is not a SkillData.
 */
using Assets.Core.DataManager;
using Assets.GameLogic.Data;

namespace Assets.GameLogic.GameModules.DataModule
{
    public class SkillDataManager
    {
        private DataManager<SkillData> _skillData = new DataManager<SkillData>();

        private SkillDataManager()
        {
            _skillData.Load("Data/SkillData");
        }

        public SkillData GetSkillData(short id)
        {
            return _skillData.GetData(id) as SkillData;
        }
    }
}
