/*
 * Receives the UI block's toggle callback and branches on whether the block is now open.
 */
using UnityEngine;
using Assets.Core.AssetUtility.Configuration;
using Assets.GameLogic;
using Assets.GameLogic.GameModules.CharacterModule;
using CProto;
using Assets.GameLogic.Proxy.Impl;
using Assets.GameLogic.GameModules.ArmyGroupModule;

public class AGManorUIView : MonoBehaviour
{
    void Start()
    {
    }

    public void OnUIToggle(UIBlock ui)
    {
        if (ui.Opened)
        {

        }
        else
        {

        }
    }
    void Update()
    {

    }
}
