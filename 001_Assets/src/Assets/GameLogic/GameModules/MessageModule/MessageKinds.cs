/*
 * Declares the message source, type and owner-type enums, which have no members.
 */
namespace Assets.GameLogic.GameModules.MessageModule
{
    public enum MessageSrc
    {
    }

    public enum MessageType
    {
    }

    public enum MessageOwnerType
    {
    }
}
