/*
 * Shows one army group welfare buff. An open buff shows its icon and name, a locked one shows a
 * lock icon and a level message. Clicking shows its description in a yellow text tip.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.ItemModule;
using Assets.GameLogic.GameModules.PackModule;
using Assets.GameLogic.Data;
using Assets.GameLogic.TexturesMachine;
using CProto;

public class AGWelfareCell : MonoBehaviour
{
    public UISprite Icon;
    public UILabel Label;

    public GangBuffData Info;

    void Start()
    {
        // If ResetCell runs before this object's Start, Start overwrites its result with the
        // locked look.
        Icon.spriteName = "icon_lock";
        Label.text = Localization.GetString("armygroup_welfare_noopen");
    }

    public void ResetCell(GangBuffData data,bool open)
    {
        Info = data;
        if (open)
        {
            Icon.spriteName = data.iconName;
            Label.text = data.name;
        }
        else
        {
            Icon.spriteName = "icon_lock";
            // The locked message is formatted with the buff's ID.
            Label.text = string.Format(Localization.GetString("armygroup_welfare_nolevel"), data.ID);
        }
    }

    private void OnClick()
    {
        string text = string.Empty;
        // Before any ResetCell, Info is null and the click shows the not-open text instead.
        if (Info != null)
        {
            text = "[FFFF00]" + Info.description;
        }
        else
        {
            text = "[FFFF00]" + Localization.GetString("armygroup_noopen");
        }
        UITextTip.Instance.ShowText(text, null, null, null, null, false, false, false, 0, 0);  
    }
}
