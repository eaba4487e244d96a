/*
 * Loads the conduct table once at construction and looks rows up by short ID; the as cast returns
 * null instead of throwing on a non-ConductData entry.
 */
using Assets.Core.DataManager;
using Assets.GameLogic.Data;

namespace Assets.GameLogic.GameModules.DataModule
{
    public class ConductDataManager
    {
        private DataManager<ConductData> _conductData = new DataManager<ConductData>();

        private ConductDataManager()
        {
            _conductData.Load("Data/ConductData");
        }

        public ConductData GetConductData(short id)
        {
            return _conductData.GetData(id) as ConductData;
        }
    }
}
