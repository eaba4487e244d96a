/*
 * One swatch in a color picker. Reset copies the current icon names from AGInfoView and gives the
 * background one of nine fixed colors by Index. OnClick stores the swatch's color and index in
 * AGInfoView and then sends SwitchColor to a target object.
 */
using UnityEngine;
using Assets;
using Assets.Core;

public class ColorSelect : MonoBehaviour
{
    public GameObject managerTarget;

    public int Index;
    public UISprite Icon;
    public UISprite BG;

    public void OnClick()
    {
        // Without an AGInfoView instance the click does nothing.
        if (AGInfoView.Instance != null)
        {
            AGInfoView.Instance.color = BG.color;
            AGInfoView.Instance.ColorIndex = Index;
            Send("SwitchColor");
        }
    }

    private void Send(string functionName)
    {
        if (string.IsNullOrEmpty(functionName))
        {
            return;
        }

        // With no target set, the message goes to this swatch's own GameObject, and the field
        // keeps that default.
        if (managerTarget == null)
        {
            managerTarget = gameObject;
        }

        // This swatch is passed as the argument; no error is raised if nothing on the target
        // handles SwitchColor.
        managerTarget.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }

    public void Reset()
    {
        // This reads AGInfoView.Instance without a check, so it must exist; an empty IconName
        // leaves both sprites as they are.
        if (!string.IsNullOrEmpty(AGInfoView.Instance.IconName))
        {
            Icon.spriteName = AGInfoView.Instance.IconName;
            BG.spriteName = AGInfoView.Instance.BgIconName;
        }

        // Index values outside 1 to 9 keep the current background color.
        switch (Index)
        {
            case 1:
                BG.color = new UnityEngine.Color(203f / 255f, 66f / 255f, 24f / 255f);
                break;
            case 2:
                BG.color = new UnityEngine.Color(218f / 255f, 211f / 255f, 19f / 255f);
                break;
            case 3:
                BG.color = new UnityEngine.Color(133f / 255f, 204f / 255f, 38f / 255f);
                break;
            case 4:
                BG.color = new UnityEngine.Color(30f / 255f, 213f / 255f, 211f / 255f);
                break;
            case 5:
                BG.color = new UnityEngine.Color(49f / 255f, 133f / 255f, 229f / 255f);
                break;
            case 6:
                BG.color = new UnityEngine.Color(161f / 255f, 64f / 255f, 242f / 255f);
                break;
            case 7:
                BG.color = new UnityEngine.Color(234f / 255f, 36f / 255f, 217f / 255f);
                break;
            case 8:
                BG.color = new UnityEngine.Color(198f / 255f, 188f / 255f, 197f / 255f);
                break;
            case 9:
                BG.color = new UnityEngine.Color(76f / 255f, 165f / 255f, 143f / 255f);
                break;
        }
    }
}
