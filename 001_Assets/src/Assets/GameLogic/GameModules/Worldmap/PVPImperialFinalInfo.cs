namespace Assets.GameLogic.GameModules.Worldmap
{
    /// <summary>
    /// One line of the guild battle's final ranking, as the live ranking showed it.
    /// </summary>
    public class PVPImperialFinalInfo
    {
        public string Ranking;
        public string Name;
        public string Score;

        public PVPImperialFinalInfo(string ranking, string name, string score)
        {
            Ranking = ranking;
            Name = name;
            Score = score;
        }
    }
}
