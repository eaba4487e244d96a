/*
 * Points a guide arrow at the key dungeon event of the player's first quest. The last awakened
 * instance is published through Instance and hides itself at Start. Each frame it rotates its
 * "sprites" child toward that event's widget. ShowTyro and SetLayer let other UI show it, hide it,
 * or move it to the front layer.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.GameLogic.GameModules.DungeonModule;
using Assets.GameLogic.GameModules.QuestModule;
using Assets.GameLogic.Data;
using Assets.Core.Helper;
using CProto;

public class TyroUI : MonoBehaviour {

    public static TyroUI Instance = null;

	public TyroUI()
	{
	}

    void Awake()
    {
        // Instance is cleared on destroy, so static callers such as SetLayer check it for null.
        Instance = this;
    }
    void OnDestroy()
    {
        Instance = null;
    }
	void Start () {
        gameObject.SetActiveRecursively(false);
        return;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(Assets.Core.Module<Assets.GameLogic.GameModules.QuestModule.QuestModule>.Instance==null)
	    {
	        return;
	    }
		
        List<Quest> kQuest = new List<Quest>(); 
	    Assets.Core.Module<Assets.GameLogic.GameModules.QuestModule.QuestModule>.Instance.QuestMgr.getQuestList( ref kQuest,false );
	    if(kQuest.Count == 0)
	    {           
	        return;
	    }
	    
	    DungeonModule dungeon = Assets.Core.Module<Assets.GameLogic.GameModules.DungeonModule.DungeonModule>.Instance;
	    if (dungeon != null)
        {
            LinkEvent EventCrucial = null;
            // An event is looked up only when the first quest's Accomplish value is 2; otherwise
            // nothing is rotated.
            if (kQuest[0].Accomplish == 2)
            {
                EventCrucial = GetCrucialEvent(kQuest[0].QuestDataObject.ID);
            }

            if (EventCrucial != null && EventCrucial.Widget != null)
            {
                // The ground-plane offset becomes a 2D direction snapped to its larger axis.
                // Example: an offset of (3, 0, -5) becomes (0, -5, 0), which turns the sprites to
                // point down and hides the label.
                Vector3 pos = EventCrucial.Widget.transform.position - dungeon.State.Current.transform.position;
                pos.y = pos.z;
                pos.z = 0;
                if (System.Math.Abs(pos.x) > System.Math.Abs(pos.y))
                {
                    pos.y = 0;
                }
                else
                {
                    pos.x = 0;
                }

                Quaternion rotate = Quaternion.FromToRotation(Vector3.right, pos);
                Transform trans = transform.FindChild("sprites");

                Transform label = transform.FindChild("Label");

                if (trans != null)
                {
                    trans.localRotation = rotate;

                    // Disable Text Label for Walk
                    if (pos.y != 0)
                        label.gameObject.SetActiveRecursively(false);
                }
            }
        }
	}


    LinkEvent GetCrucialEvent(int questId)
    {
        LinkEvent[] linkEvents = Assets.Core.Module<DungeonModule>.Instance.State.GetLinkEventsByQuestId(questId);
        // Sorting by ascending Importance makes the loop return the event with the lowest positive
        // importance. If none is positive, the lowest value is returned, and an empty array gives
        // null. Example: importances 3, 0, 1 give the event with 1.
        System.Array.Sort(linkEvents, (first, second) => { return first.Importance - second.Importance; });
        if (linkEvents.Length > 0)
        {
            foreach (LinkEvent e in linkEvents)
            {
                if (e.Importance > 0)
                    return e;
            }

            return linkEvents[0];
        }

        return null;
    }

    public void ShowTyro( bool bShow )
    {
        gameObject.SetActiveRecursively( bShow );
    }

    public static void SetLayer(bool bFrontLayer)
    {
        if (TyroUI.Instance != null)
            TyroUI.Instance.SetTeachingLayer(bFrontLayer);
    }

    public void SetTeachingLayer(bool bFrontLayer)
    {
        // true moves the whole tree to the "FrontUI" layer, and false moves it back to "Default".
        if (bFrontLayer == true)
            DRAVEVANHelper.SetLayerRecursively(gameObject, LayerMask.NameToLayer("FrontUI"));
        else
            DRAVEVANHelper.SetLayerRecursively(gameObject, LayerMask.NameToLayer("Default"));
    }

}
