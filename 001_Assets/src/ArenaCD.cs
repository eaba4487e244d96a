/*
 * Drives a label that counts down the arena cooldown and shows the localized arena caption once it
 * ends. OnEnable reads the manager's cool time each time the object is enabled. Update compares it
 * with the real-time clock every frame.
 */
using UnityEngine;
using System;
using System.Text;
using Assets.GameLogic.Data;
using Assets.Core;
using Assets.GameLogic.GameModules.ArenaModule;

public class ArenaCD : MonoBehaviour
{
    private float     _cdTime;
    public UILabel    Label;
    private String    LabelText = "mainui_arena";
    // Use this for initialization
    void Start()
    {
    }
	
    void OnEnable()
    {
        if (ArenaManager.Instance != null)
        {
            _cdTime = (float)ArenaManager.Instance.coolTime;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Label != null)
        {
            float currTime = Time.realtimeSinceStartup;
            if (currTime < _cdTime)
            {
                // For _cdTime 130 and currTime 100.6, 29 whole seconds go to Time2String.
                Label.text = Assets.Core.Helper.DRAVEVANHelper.Time2String((int)(_cdTime - currTime));
            }
            else
            {
                Label.text = Localization.GetString(LabelText);
            }
        }
    }
}
