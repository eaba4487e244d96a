namespace Assets.GameLogic.GameModules.OperaModule
{
    /// <summary>
    /// The cutscene (opera) module.
    /// </summary>
    public class OperaModule
    {
    }
}
