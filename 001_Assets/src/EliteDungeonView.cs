using UnityEngine;
using Assets.GameLogic.GameModules.Worldmap;

/// <summary>
/// The elite dungeon screen: asks for the elite stages on opening and shows them in its chapter;
/// _DontInit keeps it from asking again when it is reopened after an elite run.
/// </summary>
public class EliteDungeonView : MonoBehaviour
{
    public static bool _DontInit;

    public EliteChapterView chapterView;

    private void OnUIToggle(UIBlock ui)
    {
        EliteCopy elite = WorldmapModule.Instance.EliteCopyInst;
        if (ui.Opened)
        {
            elite.eliteInfoEvent += RefreshStages;
            if (_DontInit)
            {
                RefreshStages();
            }
            else
            {
                elite.RequestWorldMapEliteInfo();
            }
        }
        else
        {
            elite.eliteInfoEvent -= RefreshStages;
        }
    }

    private void RefreshStages()
    {
        chapterView.SetMonData(WorldmapModule.Instance.EliteCopyInst.Stages);
    }
}
