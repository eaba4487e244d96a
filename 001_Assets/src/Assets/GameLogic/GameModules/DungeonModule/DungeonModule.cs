namespace Assets.GameLogic.GameModules.DungeonModule
{
    public class DungeonModule
    {
        public DungeonState State { get; set; }
    }

    /// <summary>
    /// The running dungeon scene; it shows at most VisiblePlayerCount other players.
    /// </summary>
    public class DungeonState
    {
        public int VisiblePlayerCount { get; private set; }

        public void AdjustVisiblePlayer(int count)
        {
            VisiblePlayerCount = count;
        }
    }
}
