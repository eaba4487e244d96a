/*
 * Defines pack type codes; MAINPACK, valued 1, is the only one.
 */
namespace Assets.GameLogic.Net
{
    public static class PackBagDefine
    {
        public enum ePackType
        {
            MAINPACK = 1,
        }
    }
}
