/*
 * Shows a bulletin panel that pairs a native web view with a bulletin list. Opening the panel
 * through OnUIToggle sizes and shows the web view, subscribes to the bulletin module's list event
 * and fills the list from any cached data. Closing unsubscribes and destroys the web view. While
 * the web view is visible, Update polls its messages and hides the waiting panel once the page
 * reports that loading is done.
 */
using Assets.Core;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.BulletinMod;
using CProto;
using System.Collections.Generic;
using UnityEngine;

public class BulletinView : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and again on each open, and cleared on close, so it is null while the panel is
	/// closed.
	/// </summary>
	public static BulletinView _Inst;
#region Public members
	public BulletinList _bulletinList;
	public GameObject _waitForDownload;
#endregion
#region Private variables
#endregion
#region Public functions
	
#endregion
#region Private functions
void Awake ()
{
		_Inst = this;
	}
	void Update()
	{
		if (WebMediator.IsVisible())
		{
			ProcessMsg();
		}
	}
	void ProcessMsg()
	{
		WebMediatorMessage msg = WebMediator.PollMessage();
	    // Only one message is taken per frame, so any others wait for later frames.
	    if (msg == null) return;
		
		if(msg.path == "/onload")// load done, remove the waiting panel
		{
			SetWaitForDownload(false);
			Debug.Log("BulletinView web message onload");
		}		
	}
	public void SetWaitForDownload(bool bWaiting)
	{
        _waitForDownload.SetActiveRecursively(bWaiting);
	}
	public void SetWebUrl(string url)
	{
	    WebMediator.LoadUrl(url);
	    Debug.Log("bulletinView" + url);
	}

	public void OnUIToggle(UIBlock ui)
	{
        GetComponent<Placard>().PlacardEvent(ui.Opened);
        if (ui.Opened)
        {
        	_Inst = this;
			int nScreenMidX = Screen.width / 2;
			int nScreenMidY = Screen.height / 2;
			int webWidth = 195;//emperically calculated
			int webHeight = 210;
			// Sizes scale with screen height against a base of 768. At 1024x768 the factor is 1,
			// so the rect spans x 507..897 (mid 512 shifted right by 190, half width 195) and y
			// 174..594.
			float fFactor = (float)Screen.height / 768.0f;
			webWidth = (int)(((float)webWidth) * fFactor);
			webHeight = (int)(((float)webHeight) * fFactor);
			
			int nItemX = 190;
			nScreenMidX += (int)(((float)nItemX) * fFactor);
			WebMediator.Install();
			WebMediator.MakeTransparentWebViewBackground();
			WebMediator.SetSize(nScreenMidX - webWidth, nScreenMidY - webHeight, nScreenMidX + webWidth, nScreenMidY + webHeight);
			WebMediator.Show();
			
        	// Each open adds one subscription and each close removes one, so open and close calls
        	// must stay paired.
        	Module<BulletinModule>.Instance.onBulletinList += OnBulletinList;
        	List<STBulletinList> bulletinList = Module<BulletinModule>.Instance.GetBulletinList();
        	if (bulletinList != null)
        	{
	        	_bulletinList.InitialList(bulletinList);
	        }
		}
		else
		{
			_Inst = null;
		    Module<BulletinModule>.Instance.onBulletinList -= OnBulletinList;
		    WebMediator.Destroy();
		}
	}

    void Start ()
    {
    }

    void OnBulletinList(List<STBulletinList> bulletinList)
    {
        _bulletinList.InitialList(bulletinList);
    }
#endregion
}
