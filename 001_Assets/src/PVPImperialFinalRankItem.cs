/*
 * One row of the final ranking screen. It shows rank, name and score from a PVPImperialFinalInfo,
 * and shows dashes in all three labels when the info is null or InitialItem is called.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.Worldmap;

public class PVPImperialFinalRankItem : MonoBehaviour
{
    public UILabel Ranking;
    public UILabel Name;
    public UILabel Score;

    public void ResetItem(PVPImperialFinalInfo info)
    {
        if (info != null)
        {
            Ranking.text = info.Ranking.ToString();
            Name.text = info.Name;
            Score.text = info.Score.ToString();
        }
        else
        {
            Ranking.text = "-";
            Name.text = "-";
            Score.text = "-";
        }
    }

    public void InitialItem()
    {
        Ranking.text = "-";
        Name.text = "-";
        Score.text = "-";
    }
}
