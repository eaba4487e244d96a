namespace Assets.GameLogic
{
    public static class GameDefines
    {
        public enum Dir
        {
            Center = 0,
            Up,
            Down,
            Left,
            Right,
        }
    }
}
