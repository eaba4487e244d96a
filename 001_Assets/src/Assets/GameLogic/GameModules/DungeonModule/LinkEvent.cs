namespace Assets.GameLogic.GameModules.DungeonModule
{
    public enum LinkEventType
    {
        ENTITY = 1,
    }

    /// <summary>
    /// A point of a dungeon map the player can be led to: its kind and the entity it is bound to.
    /// </summary>
    public class LinkEvent
    {
        public byte EventType;
        public int BindId;
    }
}
