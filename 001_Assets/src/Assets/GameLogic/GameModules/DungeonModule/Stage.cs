namespace Assets.GameLogic.GameModules.DungeonModule
{
    /// <summary>
    /// A stage of a dungeon, the part of its map the player fights through.
    /// </summary>
    public class Stage
    {
    }
}
