using System.Collections.Generic;
using UnityEngine;
using Assets.Core.Helper;
using CProto;

/// <summary>
/// The world boss damage ranking: a row per ranked player with rank, name, damage and share; the
/// player's own row is red.
/// </summary>
public class HurtRankingList : MonoBehaviour
{
    public UILabel ItemLabel;

    private List<GameObject> _rows = new List<GameObject>();

    public void InitialList(HurtRankInfo[] players, ushort myRank, uint myDamage, ushort myRatio)
    {
        foreach (GameObject old in _rows)
        {
            DestroyImmediate(old);
        }
        _rows.Clear();
        for (int i = 0; i < players.Length; i++)
        {
            UILabel row = NGUITools.AddChild(gameObject, ItemLabel.gameObject).GetComponent<UILabel>();
            _rows.Add(row.gameObject);
            row.transform.localPosition = new Vector3(0, -30 * i, 0);
            row.text = (i + 1) + " " + DRAVEVANHelper.ConvertToString(players[i].m_szName) + " " + players[i].m_dwDamage + " " + players[i].m_wRatio / 100.0f + "%";
            row.color = i + 1 == myRank ? Color.red : Color.white;
        }
    }
}
