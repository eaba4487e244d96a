namespace Assets.GameLogic.DataDefines
{
    public static class Define
    {
        /// <summary>
        /// A quest's state as the server numbers it (Quest.Accomplish).
        /// </summary>
        public enum QUEST_STATE_TYPE
        {
            QUEST_ACCEPTABLE = 3
        }
    }
}
