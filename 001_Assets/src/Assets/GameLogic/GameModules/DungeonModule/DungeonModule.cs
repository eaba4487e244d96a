namespace Assets.GameLogic.GameModules.DungeonModule
{
    public class DungeonModule
    {
        public static DungeonModule Instance
        {
            get { return Assets.Core.Module<DungeonModule>.Instance; }
        }

        public UnityEngine.Camera LastCamera { get; set; }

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
