namespace Assets.GameLogic.GameModules.DungeonModule
{
    /// <summary>
    /// Kinds of map link events, numbered as CONSTANT.MAPEVENT_*.
    /// </summary>
    public enum MapLinkEventType
    {
        encounter = 1,
    }
}
