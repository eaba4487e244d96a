/*
 * Declares an empty animation type enum nested in MetalAnim.
 */
namespace Assets.GameLogic.Pioneer
{
    public class MetalAnim
    {
        public enum MetalAnimType
        {
        }
    }
}
