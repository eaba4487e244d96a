using Assets.GameLogic.Data;
using CProto;

namespace Assets.GameLogic.GameModules.Worldmap
{
    /// <summary>
    /// One guild territory: the server's state of the map, its table row, and its bidding result.
    /// </summary>
    public class PVPMapInfo
    {
        public MapData MapData;
        public PVPMapData BaseData;
        public byte BidResult;
    }
}
