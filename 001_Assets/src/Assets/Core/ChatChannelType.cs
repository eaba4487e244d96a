/*
 * Declares the chat channel kinds; the enum has no members.
 */
namespace Assets.Core
{
    public enum ChatChannelType
    {
    }
}
