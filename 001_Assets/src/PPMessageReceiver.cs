/*
 * Turns the native login notifications into a verified login. The GetUserID coroutine sends the
 * token from the message to a login gate over HTTP, and the JSON reply decides the outcome. A
 * reply with ret 0 passes uid, username and ticket to PPSDK.OnLoginRsp. A network error or any
 * other ret calls OnLogout, and a non-zero ret also shows a token error box. Other notifications
 * call update-pass or log-off hooks on PPSDK, or are only logged.
 */
using UnityEngine;
using System.Collections;
using Assets.Core.PAL;
using Assets.Core.Helper;

public class PPMessageReceiver : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void PPClientLoginNotificationStr(string noti)
    {
        PPSDK sdk = PlatformAbstractLayer.Instance.SDK as PPSDK;
        if (sdk!=null)
        {
            // The coroutine starts only when PPSDK is active; otherwise the notification is just
            // logged.
            string tokenKey = DRAVEVANHelper.ParseUrlParaByKey(noti, "StrToken");
            StartCoroutine(GetUserID(tokenKey));///获取UID

        }
        Debug.Log("PPSDK PPClientLoginNotificationStr: "+noti);
    }

    void PPClientLoginNotificationHex(string noti)
    {
        PPSDK sdk = PlatformAbstractLayer.Instance.SDK as PPSDK;
        if(sdk!=null)
        {
            // Same flow as the string form, but the token is read from the HexToken key.
            string tokenKey = DRAVEVANHelper.ParseUrlParaByKey(noti, "HexToken");
            StartCoroutine(GetUserID(tokenKey));//获取UID
        }
        Debug.Log("PPSDK PPClientLoginNotificationHex: "+noti);
    }

    void ppVerifyingUpdatePassCallBack(string noti)
    {
        PPSDK sdk = PlatformAbstractLayer.Instance.SDK as PPSDK;
        if(sdk!=null)
        {
            sdk.OnUpdatePass();
        }
        Debug.Log("PPSDK ppVerifyingUpdatePassCallBack: "+noti);
    }

    void PPClientLogOffNotification(string noti)
    {
        PPSDK sdk = PlatformAbstractLayer.Instance.SDK as PPSDK;
        if(sdk!=null)
        {
            sdk.OnLogOff();
        }
        Debug.Log("PPSDK PPClientLogOffNotification: "+noti);
    }

    void PPClientPostBillNoListNotification(string noti)
    {
        Debug.Log("PPSDK PPClientPostBillNoListNotification: "+noti);
    }

    void PPClientExchangeNotification(string noti)
    {
        Debug.Log("PPSDK PPClientExchangeNotification: "+noti);
    }

    void PPClientClosePageViewNotification(string noti)
    {
        PPSDK sdk = PlatformAbstractLayer.Instance.SDK as PPSDK;
        if(sdk!=null)
        {
        }
        Debug.Log("PPSDK PPClientClosePageVIewNotification: "+noti);
    }

    void PPClientCloseWebViewNotification(string noti)
    {
        Debug.Log("PPSDK PPClientCloseWebViewNotification: "+noti);
    }

    /// <summary>
    /// Runs as a coroutine on this component, so it stops if the component is destroyed or its
    /// GameObject is deactivated before the reply arrives.
    /// </summary>
    IEnumerator GetUserID(string tokenKey)
    {

        // The token is URL-escaped before being placed in the query string.
        string url = "http://login.example/new/gate/access.php?method=PP&tokenKey=" + WWW.EscapeURL(tokenKey);
        WWW www = new WWW(url);
        UnityNSLogger.Log("new WWW " + url);
        // Yielding the WWW suspends the coroutine until the request finishes, so the isDone check
        // below passes once it resumes.
        yield return www;
        if (www.isDone)
        {
            if (www.error != null)
            {
                UnityNSLogger.Log("GetUserID www.error " + www.error);


                PPSDK pp = PlatformAbstractLayer.Instance.SDK as PPSDK;
                if (pp != null)
                {
                    pp.OnLogout();
                }
            }
            else
            {
                UnityNSLogger.Log("GetUserID www.isDone " + www.text);
                // The reply is expected to be a JSON object with a numeric ret and, on success, a
                // data object holding uid, username and ticket as strings.
                JSONObject jo = new JSONObject(www.text);
                int ret = (int)jo.GetField("ret").n;
                if (ret == 0)
                {

                    JSONObject data = jo.GetField("data");
                    string uid = data.GetField("uid").str;
                    string userName = data.GetField("username").str;
                    string ticket = data.GetField("ticket").str;

                    UnityNSLogger.Log("ret " + ret +" uid "+uid+" userName "+userName);

                    // The SDK is looked up again after the wait; if it is no longer a PPSDK, the
                    // result is dropped.
                    PPSDK pp = PlatformAbstractLayer.Instance.SDK as PPSDK;
                    if (pp != null)
                    {
                        pp.OnLoginRsp(userName,uid,ticket);
                    }

                }
                else
                {
                    Debug.Log("ret != 0");

                    PPSDK pp = PlatformAbstractLayer.Instance.SDK as PPSDK;
                    if (pp != null)
                    {
                        pp.OnLogout();
                    }

                    UIMsgCenter.MsgBox(Localization.GetString("preload_tokenerror"), UIMsgBox.ButtonType.OK, (GameObject)null, null, null, null, null);
                }
            }
        }

    }
}
