/*
 * Drives the activity-board window. On open it listens for the manager's list and detail events
 * and requests the list. Each list reply rebuilds the item list and selects the first entry, whose
 * click requests details that then fill the content list. Closing removes both handlers.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.ActivityBoardModule;
using Assets.GameLogic.GameModules.MainCityModule;
using CProto;
using Assets.Core;

public class ActivityBoardUIView : MonoBehaviour
{
    public ActivityBoardList ActivityBoardList;
    public ContentList ContentList;
    /// <summary>
    /// Static, so it is shared by every item and outlives any one opening of the window.
    /// </summary>
    public static ActivityBoardItem SelectActivityBoard;

    public int CurrentABID;

    public static ActivityBoardUIView Instance;

    void Awake()
    {
        Instance = this;
    }

    void Start () {
    }

    public void OnUIToggle(UIBlock ui)
    {
        if (ui.Opened)
        {
            Module<ActivityBoardManager>.Instance.RefreshABListEvent += RefreshList;
            Module<ActivityBoardManager>.Instance.RefreshABDetailEvent += RefreshDetail;
            Module<ActivityBoardManager>.Instance.RequestList();
        }
        else
        {
            Module<ActivityBoardManager>.Instance.RefreshABListEvent -= RefreshList;
            Module<ActivityBoardManager>.Instance.RefreshABDetailEvent -= RefreshDetail;
        }
    }

    void RefreshList()
    {
        ActivityBoardList.InitialList(Module<ActivityBoardManager>.Instance.ABList);

        if (Module<ActivityBoardManager>.Instance.ABList.Count > 0)
        {
            // Selecting through OnClick reuses the item's own highlight and detail-request path.
            ActivityBoardItem item = ActivityBoardList.transform.GetChild(0).GetComponent<ActivityBoardItem>();
            if (item != null)
            {
                item.OnClick();
            }
        }
    }

    void RefreshDetail()
    {
        ContentList.InitialList(Module<ActivityBoardManager>.Instance.ABDetail);
    }


	// Update is called once per frame
	void Update () {
	
	}


}
