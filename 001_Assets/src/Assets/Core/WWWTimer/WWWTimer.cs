/*
 * Declares the WWWTimer class, which has no members or behaviour.
 */
namespace Assets.Core.WWWTimer
{
    public class WWWTimer
    {
    }
}
