/*
 * A page of five tower cells. RefreshPanel stores the BabelInfo, numbers each cell from Index,
 * sets each reward flag from the GemReward bit array, and then decides pass and current state. It
 * compares Index with the floor (TowerIndex - 1) / 25: earlier pages mark all cells passed, later
 * pages mark none, and the matching page marks the cells before the current one as passed. Every
 * path ends with ResetCell on each cell, so the reward flags must be set first.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.BabelModule;

public class BabelFloorPanel : MonoBehaviour
{
    public int Index;
    BabelInfo _info;
    public BabelFloorCell[] Cells = new BabelFloorCell[5];
    static int BabelCount = 20;

    void Start()
    {
    }

    public void RefreshPanel(BabelInfo info)
    {
        if (info == null)
            return;

        _info = info;
        InitialIndex();
        CheckReward(info);
        CheckCurrentFloor(info.TowerIndex);
    }

    void InitialIndex()
    {
        for (int i = 0; i < Cells.Length; ++i)
        {
            // For example, Index 2 gives tower numbers 11 to 15.
            Cells[i].TowerIndex = 5 * Index + i + 1;
        }
    }

    void CheckCurrentTower(int towerIndex)
    {
        // The position within the 25-tower floor, divided by 5, picks the cell; for example,
        // TowerIndex 38 gives index 12 and current cell 2.
        int index = (towerIndex - 1) % 25;
        int current = index / 5;
        for (int i = 0; i < 5; ++i)
        {
            if (i == current)
            {
                // A MonsterIndex of -1 marks the current cell as passed as well as current;
                // otherwise it is current but not passed.
                if (_info.MonsterIndex == -1)
                {
                    Cells[i].IsPass = true;
                    Cells[i].IsCurrent = true;
                    Cells[i].ResetCell(_info);
                }
                else
                {
                    Cells[i].IsPass = false;
                    Cells[i].IsCurrent = true;
                    Cells[i].ResetCell(_info);
                }


            }
            else if (i < current)
            {
                Cells[i].IsPass = true;
                Cells[i].IsCurrent = false;
                Cells[i].ResetCell(_info);
            }
            else if (i > current)
            {
                Cells[i].IsPass = false;
                Cells[i].IsCurrent = false;
                Cells[i].ResetCell(_info);
            }
        }
    }

    void CheckCurrentFloor(int towerIndex)
    {
        int floor = (towerIndex - 1) / 25;
        if (floor == Index)
        {
            CheckCurrentTower(towerIndex);
        }
        else if (floor < Index)
        {
            // Pages after the current floor have no passed and no current cells.
            RereshCells(false, false);
        }
        else if (floor > Index)
        {
            // Pages before the current floor are entirely passed.
            RereshCells(false, true);
        }
    }

    void CheckReward(BabelInfo info)
    {
        int count = 0;
        for (int i = Index * 5; i < Index * 5 + 5; ++i)
        {
            // Bit i is held in word i / 32 at position i % 32, and the shift binds tighter than &;
            // for example, i = 35 reads bit 3 of GemReward[1].
            uint temp = (uint)info.GemReward[i / 32] >> i % 32 & 1;
            if (temp == 1)
            {
                Cells[count].IsReward = true;
            }
            else
            {
                Cells[count].IsReward = false;
            }
            ++count;
        }
    }

    void RereshCells(bool isCurrent, bool isPass)
    {
        for (int i = 0; i < Cells.Length; ++i)
        {
            Cells[i].IsPass = isPass;
            Cells[i].IsCurrent = isCurrent;
            Cells[i].ResetCell(_info);
        }
    }
}
