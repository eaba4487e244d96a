namespace Assets.GameLogic.GameModules.PackModule
{
    public class PackObject
    {
    }
}
