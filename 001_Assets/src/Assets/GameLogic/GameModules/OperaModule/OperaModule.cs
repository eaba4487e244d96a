namespace Assets.GameLogic.GameModules.OperaModule
{
    /// <summary>
    /// The cutscene (opera) module: holds the manager that plays dramas.
    /// </summary>
    public class OperaModule
    {
        public static OperaModule Instance
        {
            get { return Assets.Core.Module<OperaModule>.Instance; }
        }

        public OperaManager operaMgr { get; private set; }

        private OperaModule()
        {
            operaMgr = new OperaManager();
        }
    }
}
