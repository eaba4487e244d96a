/*
 * Drop target where a dragged soul is moved into the tattoo bag. Each frame, Update tells
 * ShowEarPod whether any drag is in progress. ShowEarPod acts only when that changes: it plays the
 * ear-pod tweens and moves the tutorial prompt. ShowDropedIn plays the shutter tweens forward or
 * back.
 */
using Assets.GameLogic.GameModules.TattooModule;
using UnityEngine;
using Assets.Core;
using Assets.GameLogic.GameModules.TeachingModule;
using Assets.Core.Helper;

public class SoulForceDropSlot : IconDropSlot {
    public GameObject earPod;
    public GameObject shutters;

    private UITweener[] _earPodtweeners;
    private UITweener[] _shuttertweeners;
    /// <summary>
    /// Last shown state, so ShowEarPod only responds to a change and doesn't restart tweens every
    /// frame.
    /// </summary>
    private bool _showDrop;

    void Awake() {
        _earPodtweeners = earPod.GetComponentsInChildren<UITweener>();
        _shuttertweeners = shutters.GetComponentsInChildren<UITweener>();

        // Disabling the tweens here stops them playing on load; they run only through Play.
        foreach (UITweener tween in _earPodtweeners) {
            tween.enabled = false;
        }
        foreach (UITweener tween in _shuttertweeners) {
            tween.enabled = false;
        }
    }

    void Update() {
        ShowEarPod(DragController.DragedCell != null);
    }

    protected override bool CanDropIn(IconCell cell)
    {
        bool ret = cell is SoulCell;
        return ret;
	}
	
	protected override void OnDropedIn(IconCell cell)
    {
        SoulCell soulCell = cell as SoulCell;
	    if (soulCell)
	    {
            // When the bag is full, the drop is refused with a notice and the soul stays where it
            // was.
            if (TattooModule.Instance.TattooBag.IsBagFull())
            {
                UIMsgCenter.Notify(Localization.GetString("tattoo_soul_drop_fullpack_notify"));
                return;
            }
			
            TattooModule.Instance.DoDropSoul(soulCell.Soul.Pos);
	    }
	}

    protected override void ShowDropedIn(bool show)
    {
        foreach (UITweener tween in _shuttertweeners)
        {
            tween.Play(show);
        }
    }

    private void ShowEarPod(bool show)
    {
        if (show != _showDrop)
        {
            foreach (UITweener tween in _earPodtweeners)
            {
                tween.Play(show);
            }

            TeachingManager teach = Module<TeachingManager>.Instance;
            // With the bag full, the tutorial moves on to the ToTattoo button. Otherwise it points
            // at this slot while a drag is active, and back at the first soul cell when the drag
            // ends.
            if (teach.Prompt == PromptType._tattoo)
            {
                if (TattooModule.Instance.TattooBag.IsBagFull())
                {
                    teach.UpdatePrompt();
                    Transform tr = DRAVEVANHelper.GetChildRecursively(SoulCatchView.Instance.gameObject, "ToTattoo");
                    Module<TeachingManager>.Instance.showHorizonPrompt(tr.gameObject, 130, showMode._left);
                    teach.setHorizonText(Localization.GetString("teach_goto_tattoo_bag"));
                }
                else if(show)
                {
                    Module<TeachingManager>.Instance.showHorizonPrompt(gameObject, 130, showMode._right);
                    teach.setHorizonText(Localization.GetString("teach_drop"));
                }
                else
                {
                   SoulCell cell = SoulCatchView.Instance.soulContainerView.GetFirstSoulCell();
                   if (cell != null)
                    {
                        Module<TeachingManager>.Instance.showHorizonPrompt(cell.gameObject, 130, showMode._right);
                        teach.setHorizonText(Localization.GetString("teach_drag"));
                    }
                }
            }
            _showDrop = show;
        }
    }
}
