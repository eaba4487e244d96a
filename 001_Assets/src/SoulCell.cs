/*
 * Shows one caught soul in the soul container: an icon when the slot holds a soul, a blank cell
 * when it doesn't. It can be selected, dragged and clicked for a tip only while it holds a soul.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.PackModule;

public class SoulCell : IconCell {
    private TattooObj _soul;

    public TattooObj Soul {
        set {
            _soul = value;

            // Both parts are hidden first, so assigning null clears the cell. Only the icon is
            // turned back on, and the name label stays hidden.
            IconSprite.enabled = false;
            NameLabel.enabled = false;

            if (_soul != null) {
                IconSprite.enabled = true;
                IconSprite.spriteName = PackObjManager.GetItemIcon(_soul.Data.iconID);
            }
        }
        get {
            return _soul;
        }
    }

    public override bool IsSelectable() {
        return _soul != null;
    }

    public override bool IsDragable() {
        return _soul != null;
    }

    protected override void OnCellClick() {
        if (_soul != null) {
            string tip = _soul.GetTipText ();
            UITextTip.Instance.ShowText(tip);
        }
        // Tip
        Transform tf = UITextTip.Instance.gameObject.transform;
        tf.localPosition = new Vector3(tf.localPosition.x,tf.localPosition.y,-201);
    }
}
