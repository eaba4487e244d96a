/*
 * Keeps the list of function buttons the master has opened, adding each fly target only once.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The main screen's function buttons: which functions the master has opened so far.
/// </summary>
public class FunctionView : MonoBehaviour
{
    public static FunctionView Instance = null;

    public List<IconFlyin.FlyTarget> AllOpenedFunctions = new List<IconFlyin.FlyTarget>();

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void DoOpen(IconFlyin.FlyTarget target)
    {
        // Targets at or past End are ignored, as are targets already in the list.
        if (target < IconFlyin.FlyTarget.End && !AllOpenedFunctions.Contains(target))
        {
            AllOpenedFunctions.Add(target);
        }
    }

    public void SetPractics(bool open)
    {
        if (open)
        {
            DoOpen(IconFlyin.FlyTarget.Trainning);
        }
        else
        {
            // Closing removes Trainning; opening adds it back through DoOpen.
            AllOpenedFunctions.Remove(IconFlyin.FlyTarget.Trainning);
        }
    }
}
