namespace Assets.GameLogic.GameModules.DungeonModule
{
    public enum LinkEventType
    {
        ENTITY = 1,
    }

    /// <summary>
    /// A point of a dungeon map the player can be led to: its kind, the entity it is bound to, the
    /// quest it serves, how important it is to that quest and the object that shows it.
    /// </summary>
    public class LinkEvent
    {
        public byte EventType;
        public int BindId;
        public int QuestId;
        public int Importance;
        public UnityEngine.GameObject Widget;
    }
}
