/*
 * Receives a virtual pad's play begin, play end and direction changes.
 */
using Assets.GameLogic;

namespace Assets.Core.Helper
{
    public interface IVirtualPadReceiver
    {
        void OnPlayBegin();
        void OnPlayEnd();
        void OnDirectionChange(GameDefines.Dir dir);
    }
}
