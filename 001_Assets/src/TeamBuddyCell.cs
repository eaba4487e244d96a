/*
 * An icon cell for one team buddy, or an empty slot when given null. Reset sets the icon and a
 * quality background colour taken from the role type, and RoleID is 0 for an empty cell. A click
 * shows the player's tips. While dragging, DragIcon chooses between the base icon cursor and a
 * mannequin attached from FormationView to the cursor. During the formation teaching step, that
 * mannequin path also points a prompt at the first available formation cell.
 */
using CProto;
using UnityEngine;
using Assets.Core;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.TeachingModule;
using static Assets.GameLogic.GameDefines;
public class TeamBuddyCell : IconCell
{
    public UISprite QualityBG;
    private Player _player = null;
    public bool DragIcon = true;

    public void Reset(Player buddy)
    {
        // When buddy is null, the icon sprite keeps its previous name and only the background
        // colour is reset.
        _player = buddy;
        if (buddy)
        {
            IconSprite.spriteName = CharacterManager.GetCharacterIcon(buddy.RoleBaseInfo.iconID);

            // Colours are indexed from 0, so roleType 1 uses index 0, the same colour as an empty
            // slot.
            QualityBG.color = CSConfig.QualityBGColor(buddy.RoleBaseInfo.roleType - 1);
        }
        else
        {
            QualityBG.color = CSConfig.QualityBGColor(0);
        }
    }

    public uint RoleID
    {
        get
        {
            if(_player)
            {
                return _player.RoleDynamicInfo.m_dwRoleID;
            }

            return 0;
        }
    }

    protected override void OnCellClick()
    {
        if (_player != null)
        {
            UITextTip.Instance.ShowText(_player.GetPlayerTips(),null,null,null,null,false);
        }
    }

    public override void ShowDragCursor(bool show)
    {
        if (DragIcon)
        {
            base.ShowDragCursor(show);
        }
        else
        {
            if (this._player != null && FormationView.Instance != null)
            {
                GameObject mannequin = FormationView.Instance.GetAppearanceByRoleId(this._player.RoleDynamicInfo.m_dwRoleID);
                if (mannequin != null)
                {
                    if (show)
                    {
                        FormationView.Instance.MakeAppearance(mannequin, UICursor.mInstance.transform, UICursor.mInstance.gameObject.layer, true);
                        // Update is invoked on the cursor at once instead of waiting for the next
                        // frame.
                        UICursor.mInstance.SendMessage("Update");
                        TeachingManager teachingManager = Module<TeachingManager>.Instance;
                        if (teachingManager.Prompt == PromptType._formation)
                        {
                            FormationIconCell cell = FormationView.Instance.formationField.GetFirstAvailableCell();
                            if (cell != null)
                            {
                                Module<TeachingManager>.Instance.showHorizonPrompt(cell.gameObject,170,showMode._right,0);
                                teachingManager.setHorizonText(Localization.GetString("teach_drop"));
                            }
                        }
                    }
                    else
                    {
                        // On release, the appearance for this role ID is destroyed through
                        // FormationView.
                        FormationView.Instance.DestroyAppearanceByRoleId(this._player.RoleDynamicInfo.m_dwRoleID);
                    }
                }
            }
        }
    }
}
