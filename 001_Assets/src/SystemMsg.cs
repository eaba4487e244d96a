/*
 * Two plain data holders. SystemMsg bundles a label text with background and UI names and an
 * open-UI flag. ShowMsg bundles a text with start time, duration, interval and repeat count, plus
 * a background sprite slot. Their constructors only store the arguments they are given.
 */
using Assets.Core.Helper;
using Log = Assets.Core.Log;
using static Assets.GameLogic.GameDefines;
using Assets.Core.DataManager;
using Assets.Core;

public class SystemMsg
{
    public string LabelContent;
    public string BGName;
    public string UIName;
    public bool OpenUI;

    public SystemMsg() { }

    public SystemMsg(string label, string bgName, string uiName, bool openUI)
    {
        LabelContent = label;
        BGName = bgName;
        UIName = uiName;
        OpenUI = openUI;
    }
}

public class ShowMsg
{
    public string LabelContent;
    public int ContinueTime;
    public int ShowTimes;
    public int StartTime;
    public int DistanceTime;

    public UISlicedSprite Bg;

    public ShowMsg(string content, int startTime, int continueTime, int distanceTime, int showTimes)
    {
        LabelContent = content;
        ContinueTime = continueTime;
        DistanceTime = distanceTime;
        ShowTimes = showTimes;
        StartTime = startTime;
    }
}
