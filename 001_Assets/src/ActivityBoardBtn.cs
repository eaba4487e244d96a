/*
 * Shows or removes a highlight effect on the activity-board button, depending on the board
 * manager's flash flag. It re-checks on Start, on every OnEnable, and whenever another script
 * calls ResetBtn through the static Instance.
 */
using UnityEngine;
using Assets.Core;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.MainCityModule;
using Assets.GameLogic.GameModules.ActivityBoardModule;

public class ActivityBoardBtn : MonoBehaviour
{
    public static ActivityBoardBtn Instance;

    private bool _isFlash;

    void Awake ()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

	// Use this for initialization
	void Start () {
        ResetBtn();
	}
	
	void OnEnable()
	{
		ResetBtn();
	}

    GameObject goHighlight;

    public void ResetBtn()
    {
        if (Module<ActivityBoardManager>.Instance != null)
        {
            // When the manager is absent, the flag keeps its last value, so the effect stays as it
            // was.
            _isFlash = Module<ActivityBoardManager>.Instance.IsFlash;
        }
        if (_isFlash == true)
        {
            if (goHighlight == null)
            {
                // The effect is created only once; later calls with the flag still set reuse the
                // existing child, whose z is pushed to -2.
                goHighlight = NGUITools.AddChild(this.gameObject, ResourceMgr.Load("Prefabs/Effect/UI/huodong") as GameObject);
                goHighlight.transform.localPosition = new Vector3(goHighlight.transform.localPosition.x, goHighlight.transform.localPosition.y, -2);
            }
        }
        else
        {
            Destroy(goHighlight);
            goHighlight = null;
        }
    }
}
