/*
 * One ranking row of the battle panel, with name, rank and score labels.
 */
using UnityEngine;

public class PVPImperialRankItem : MonoBehaviour {

    public UILabel name;
    public UILabel rank;
    public UILabel score;
    /// <summary>
    /// A null gang entry clears all three labels. Otherwise the UTF-8 name bytes are decoded and
    /// shown with the given rank and the gang's score.
    /// </summary>
    public void Refresh(ushort gangRank,CProto.CrystalGangInfo data)
    {
        if (data != null)
        {
            string gName = System.Text.Encoding.UTF8.GetString(data.m_szName);
            Refresh(gName, gangRank, data.m_dwScore);
        }
        else {
            name.text = null;
            rank.text = null;
            score.text = null;
        }
       
    }
    public void Refresh(string gangName ,uint gangRank, uint gangScore)
    {
        name.text = gangName;
        rank.text = gangRank.ToString ();
        score.text = gangScore.ToString ();
    }
    /// <summary>
    /// Used for the player's own row, where the rank already arrives as text and may be empty.
    /// </summary>
    public void RefreshMine(string gangName, string gangRank, uint gangScore)
    {
        name.text = gangName;
        rank.text = gangRank;
        score.text = gangScore.ToString();
    }
}
