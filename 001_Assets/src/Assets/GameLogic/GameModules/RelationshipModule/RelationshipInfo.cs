namespace Assets.GameLogic.GameModules.RelationshipModule
{
    /// <summary>
    /// Relation operations, valued as the server's RELATIONOP_ codes.
    /// </summary>
    public enum PlayerOpPlayer
    {
        ADD_FRIEND = 0,
        REMOVE_FRIEND = 1,
        MOVETO_BLACKLIST = 2,
        REMOVE_BLACKLIST = 3,
        MOVETO_ENEMIES = 4,
        REMOVE_ENEMIES = 5
    }

    public enum InvitationType
    {
        NORMAL = 0,
        MUTUAL = 1
    }

    /// <summary>
    /// Answers to an invitation, valued as the server's RELATION_RE_ codes.
    /// </summary>
    public enum InvitationReply
    {
        IGNORED = 0,
        ACCEPTED = 1,
        DENIED = 2
    }

    /// <summary>
    /// A player of a relation list; InList marks a friend who has the master in their list too.
    /// </summary>
    public class PlayerInfoFriend
    {
        public uint GUID;
        public string Name;
        public int Level;
        public string Profession;
        public string Army;
        public string Mood;
        public bool Online;
        public bool InList;
    }

    public class PlayerInfoNearby
    {
        public string Name;
        public int Level;
        public string Army;
        public uint ArenaRank;
        public string Icon;
    }
}
