/*
 * Shows which way the virtual pad points with four sprites, one per direction, and lets the pad
 * change their icon and turn them on or off.
 */
using Assets.GameLogic;
using static Assets.GameLogic.GameDefines;
using Assets.GameLogic.GameModules.Account;
using Dao;
using UnityEngine;
using CProto;

public class VirtualPadIndicator : MonoBehaviour
{
    public UISprite down;
    public UISprite left;
    public UISprite right;
    public UISprite up;

    static VirtualPadIndicator _instance = null;

    void Awake()
    {
        _instance = this;
    }

    static public VirtualPadIndicator Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Turning on activates only this object; turning off deactivates it together with all its
    /// children.
    /// </summary>
    public void Activate(bool active)
    {
        if (active)
        {
            gameObject.active = true;
        }
        else
        {
            gameObject.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// All four arrows share one sprite name, so a mode change swaps them together.
    /// </summary>
    public void SetDirIcon(string icon)
    {
        down.spriteName = icon;
        left.spriteName = icon;
        right.spriteName = icon;
        up.spriteName = icon;
    }

    /// <summary>
    /// Center or any unlisted direction changes nothing. Otherwise the matching sprite's
    /// AutoDisable is refreshed, and that sprite alone stays active.
    /// </summary>
    public void ShowDirection(Dir dir)
    {
        UISprite uis = GetDirection(dir);
        if (uis != null)
        {
            uis.GetComponent<AutoDisable>().Refresh();

            _instance.down.gameObject.active = (uis == _instance.down);
            _instance.left.gameObject.active = (uis == _instance.left);
            _instance.right.gameObject.active = (uis == _instance.right);
            _instance.up.gameObject.active = (uis == _instance.up);
        }
    }

    UISprite GetDirection(Dir dir)
    {
        switch (dir)
        {
            case Dir.Down:
                return down;
            case Dir.Left:
                return left;
            case Dir.Right:
                return right;
            case Dir.Up:
                return up;
            default:
                return null;
        }
    }
}
