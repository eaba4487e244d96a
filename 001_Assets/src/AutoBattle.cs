/*
 * Holds the sweep panel's labels and mirrors WorldmapModule's sweep events. Each event handler
 * recomputes the remaining time from GetCostTime, and start, stop and finish also set IsRuning.
 * RefreshBaseInfo fills the map name, head sprite and bag text, and ResetBaseInfo blanks the map
 * and bag text.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.Worldmap;

/// <summary>
/// The sweep panel of the world map: the chosen map with the player's head and bag, and the time left of a running sweep.
/// </summary>
public class AutoBattle : MonoBehaviour
{
    public enum AutoBattleState
    {
        OnStart,
        OnRun,
        OnFinish,
    }

    public UILabel mapLabel;
    public UILabel bagLabel;
    public UILabel timeLabel;
    public UISprite headSprite;
    public float leftSeconds;
    /// <summary>
    /// Stays -1 until an elite title is clicked.
    /// </summary>
    public short chapterId = -1;

    public bool IsRuning { get; set; }

    public void InitialCellObjects()
    {
        leftSeconds = 0;
        timeLabel.text = string.Empty;
    }

    public void ResetBaseInfo()
    {
        mapLabel.text = string.Empty;
        bagLabel.text = string.Empty;
    }

    public void RefreshBaseInfo(SceneMap map, string head, string bag)
    {
        mapLabel.text = map.Name;
        headSprite.spriteName = head;
        bagLabel.text = bag;
    }

    public void OnClickEliteTitle(short id)
    {
        chapterId = id;
    }

    private void RefreshTime()
    {
        leftSeconds = WorldmapModule.Instance.GetCostTime();
        // Shows minutes and seconds with at least two digits each. 125 seconds shows 02:05, and
        // 6000 shows 100:00, because D2 only sets a minimum width.
        timeLabel.text = string.Format("{0:D2}:{1:D2}", (int)leftSeconds / 60, (int)leftSeconds % 60);
    }

    public void AutoBattleStart()
    {
        IsRuning = true;
        RefreshTime();
    }

    public void AutoBattleMonster()
    {
        RefreshTime();
    }

    public void AutoBattleOpen()
    {
        RefreshTime();
    }

    public void AutoBattleStop()
    {
        IsRuning = false;
        RefreshTime();
    }

    public void AutoBattleGain()
    {
        RefreshTime();
    }

    public void AutoBattleFinish()
    {
        IsRuning = false;
        RefreshTime();
    }

    public void AutoBattleAccelerate()
    {
        RefreshTime();
    }
}
