/*
 * Fills a goal line from a daily quest. A click opens the function that the quest's uiName names,
 * through ClickFunction.
 */
using System;
using System.Reflection;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.DailyGoalModule;
using CProto;
using UnityEngine;

/// <summary>
/// One daily goal quest: its name, icon, the points one completion gives and how many of its
/// completions are done.
/// </summary>
public class GoalItem : MonoBehaviour
{
    public UISprite Icon;
    public UILabel NameLabel;
    public UILabel ValueLabel;
    public UILabel ProgressLabel;

    private DailyEnlivenQuestData _data;

    public void Reset(SDailyQuest quest)
    {
        _data = DailyGoalManager.Instance.QuestData(quest.m_uiID);
        if (_data != null)
        {
            NameLabel.text = _data.name;
            Icon.spriteName = _data.icon;
            ValueLabel.text = "+" + _data.value;
        }
        // Shows done over total completions, for example "2/5". Without quest data, the other
        // labels keep their old text.
        ProgressLabel.text = quest.m_uiHasCompNums + "/" + quest.m_uiCompNums;
    }

    void OnClick()
    {
        if (_data == null)
        {
            return;
        }
        ClickFunction function = new ClickFunction(_data.uiName);
        // Looks up a public method with no parameters named uiName. When there is none, OpenUI on
        // the same ClickFunction is called instead.
        MethodInfo method = typeof(ClickFunction).GetMethod(_data.uiName, Type.EmptyTypes);
        if (method != null)
        {
            method.Invoke(function, null);
        }
        else
        {
            function.OpenUI();
        }
    }
}
