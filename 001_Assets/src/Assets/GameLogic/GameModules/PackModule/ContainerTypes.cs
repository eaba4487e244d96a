namespace Assets.GameLogic.GameModules.PackModule
{
    /// <summary>
    /// Container types, as PackObjManager.GetContainer takes them.
    /// </summary>
    public enum ContainerTypes
    {
        BAG = 1,
    }
}
