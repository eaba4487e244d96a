using Assets.GameLogic.Data;

namespace Assets.GameLogic.GameModules.MessageModule
{
    /// <summary>
    /// Ids of the client messages of the DisplayerMessage table raised by the game itself.
    /// </summary>
    public enum PushMessageID
    {
        UnlockAbilityMsg = 15,
        AcceptAbilityChanllengeMsg = 16,
    }

    /// <summary>
    /// One client message waiting to be shown, as its DisplayerMessage table row describes it.
    /// </summary>
    public class DisplayerMessage
    {
        public DisplayerMessageData Data;
    }
}
