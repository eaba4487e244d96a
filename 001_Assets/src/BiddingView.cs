/*
 * Two-tab bidding window. Opening it shows the rules tab, and SwitchState1 shows the bidding list
 * built from the world map's PVP map infos. Each switch highlights the matching tab background and
 * hides the other panel.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Core;
using Assets.GameLogic.GameModules.ArmyGroupModule;
using CProto;
using Assets.GameLogic.GameModules.Worldmap;

public class BiddingView : MonoBehaviour
{
    public GameObject State1;
    public GameObject State2;
    private bool _isState1;
    public BiddingList List;
    public UISprite CheckBg1;
    public UISprite CheckBg2;
    public UILabel RuleLabel;

    void Start()
    {
        // Both panels stay hidden until the window opens or a tab is chosen.
        State1.SetActiveRecursively(false);
        State2.SetActiveRecursively(false);

        RuleLabel.transform.localScale = new UnityEngine.Vector3(17f,17f,1f);

    }

    void Update()
    {

    }

    public void OnUIToggle(UIBlock ui)
    {
        // Opening always lands on the rules tab; the list is built only when SwitchState1 is
        // called.
        if (ui.Opened)
        {
            SwitchState2();

            
        }
        else
        {
        }
    }

    public void SwitchState1()
    {
        SwitchTwoCheck(1);
        State1.SetActiveRecursively(true);
        State2.SetActiveRecursively(false);

        RefreshList();
    }

    public void SwitchState2()
    {
        SwitchTwoCheck(2);
        State1.SetActiveRecursively(false);
        State2.SetActiveRecursively(true);

        DisplayerRule();
    }

    /// <summary>
    /// Joins eight localized rule strings, one per line, and rebuilds the text from the first
    /// string on every call.
    /// </summary>
    void DisplayerRule()
    {
        RuleLabel.text = Localization.GetString("armygroup_bidding_rule1");

        RuleLabel.text = RuleLabel.text + "\n" + Localization.GetString("armygroup_bidding_rule2");

        RuleLabel.text = RuleLabel.text + "\n" + Localization.GetString("armygroup_bidding_rule3");

        RuleLabel.text = RuleLabel.text + "\n" + Localization.GetString("armygroup_bidding_rule4");

        RuleLabel.text = RuleLabel.text + "\n" + Localization.GetString("armygroup_bidding_rule5");

        RuleLabel.text = RuleLabel.text + "\n" + Localization.GetString("armygroup_bidding_rule6");

        RuleLabel.text = RuleLabel.text + "\n" + Localization.GetString("armygroup_bidding_rule7");

        RuleLabel.text = RuleLabel.text + "\n" + Localization.GetString("armygroup_bidding_rule8");

    }

    void RefreshList()
    {
        List.InitialList(WorldmapModule.Instance.ShowPvpMapInfos);
    }

    /// <summary>
    /// 1 highlights the first tab background and 2 the second; other values change nothing.
    /// </summary>
    public void SwitchTwoCheck(int state)
    {
        switch (state)
        {
            case 1:
                CheckBg1.spriteName = "autobattle_timehl";
                CheckBg2.spriteName = "autobattle_timenormal";
                break;
            case 2:
                CheckBg1.spriteName = "autobattle_timenormal";
                CheckBg2.spriteName = "autobattle_timehl";
                break;
        }
    }

}
