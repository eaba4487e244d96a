/*
 * Highlights one of five tab backgrounds: SwitchCheck gives the chosen tab the highlight sprite
 * and the other four the normal sprite. Before switching it reads the master player's role from
 * the army group manager, so a role record for that player must exist even though the role does
 * not change the outcome.
 */
using UnityEngine;
using Assets.Core;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.ArmyGroupModule;
using CProto;

public class CheckController : MonoBehaviour
{
    public UISlicedSprite Check1Bg;
    public UISlicedSprite Check2Bg;
    public UISlicedSprite Check3Bg;
    public UISlicedSprite Check4Bg;
    public UISlicedSprite Check5Bg;

    /// <summary>
    /// States 1 to 5 select Check1Bg to Check5Bg; any other value changes no sprite but still reads
    /// the role.
    /// </summary>
    public void SwitchCheck(int state)
    {
        bool isRule = false;

        Player player = CharacterManager.Instance.MasterPlayer();
        GangRole gangRole = ArmyGroupManager.Instance.GetAGRoleData((int)player.GetRoleDBID());

        // isRule is true only for role type 2; in every case both of its branches give Check4Bg
        // the same sprite, so the result depends only on state.
        if (gangRole.m_dwRoleType == 2)
        {
            isRule = true;
        }

        switch (state)
        {
            case 1:
                Check1Bg.spriteName = "autobattle_timehl";
                Check2Bg.spriteName = "autobattle_timenormal";
                Check3Bg.spriteName = "autobattle_timenormal";
                if (isRule)
                {
                    Check4Bg.spriteName = "autobattle_timenormal";
                }
                else
                {
                    Check4Bg.spriteName = "autobattle_timenormal";
                }

                Check5Bg.spriteName = "autobattle_timenormal";
                break;
            case 2:
                Check1Bg.spriteName = "autobattle_timenormal";
                Check2Bg.spriteName = "autobattle_timehl";
                Check3Bg.spriteName = "autobattle_timenormal";
                if (isRule)
                {
                    Check4Bg.spriteName = "autobattle_timenormal";
                }
                else
                {
                    Check4Bg.spriteName = "autobattle_timenormal";
                }

                Check5Bg.spriteName = "autobattle_timenormal";
                break;
            case 3:
                Check1Bg.spriteName = "autobattle_timenormal";
                Check2Bg.spriteName = "autobattle_timenormal";
                Check3Bg.spriteName = "autobattle_timehl";
                if (isRule)
                {
                    Check4Bg.spriteName = "autobattle_timenormal";
                }
                else
                {
                    Check4Bg.spriteName = "autobattle_timenormal";
                }

                Check5Bg.spriteName = "autobattle_timenormal";
                break;
            // Example: SwitchCheck(4) lights Check4Bg for any role and leaves the other four
            // normal.
            case 4:
                Check1Bg.spriteName = "autobattle_timenormal";
                Check2Bg.spriteName = "autobattle_timenormal";
                Check3Bg.spriteName = "autobattle_timenormal";
                if (isRule)
                {
                    Check4Bg.spriteName = "autobattle_timehl";
                }
                else
                {
                    Check4Bg.spriteName = "autobattle_timehl";
                }

                Check5Bg.spriteName = "autobattle_timenormal";
                break;
            case 5:
                Check1Bg.spriteName = "autobattle_timenormal";
                Check2Bg.spriteName = "autobattle_timenormal";
                Check3Bg.spriteName = "autobattle_timenormal";
                if (isRule)
                {
                    Check4Bg.spriteName = "autobattle_timenormal";
                }
                else
                {
                    Check4Bg.spriteName = "autobattle_timenormal";
                }

                Check5Bg.spriteName = "autobattle_timehl";
                break;
        }
    }
}
