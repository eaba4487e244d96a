/*
 * Receives named string messages from the native side. Unity calls these private handlers by
 * method name. When ElmeroSDK is the active SDK of PlatformAbstractLayer, login success goes to
 * its OnLoginRsp and logout success to its OnLogout. The other login, logout and pay events are
 * only logged. The purchase-related handlers instead start HTTP GET requests built from their
 * parameter, and nothing here reads the responses.
 */
using UnityEngine;

public class ElmeroMessageReceiver : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    
	}

    /// <summary>
    /// Realtime of the last accepted LOGINSUCCESS. It starts at 0, so a success that arrives within
    /// the first second after startup is dropped too.
    /// </summary>
    private float preTime;
	
	
	void LOGINSUCCESS(string param) {
		Debug.Log("LOGINSUCCESS "+param);

        // Repeats within one second are dropped. A success at 5.2s passes and stores 5.2. One at
        // 5.9s (0.7s later) returns after logging only. One at 6.3s passes again.
        float timeNow = Time.realtimeSinceStartup;
        if (timeNow - preTime < 1.0f)
        {
            return;
        }
        preTime = timeNow;  

        
		Assets.Core.PAL.ElmeroSDK s = Assets.Core.PAL.PlatformAbstractLayer.Instance.SDK as Assets.Core.PAL.ElmeroSDK;	
		if(s!=null)
		{
			s.OnLoginRsp(param);
		}
	}
	
	void LOGINFAIL(string param) {
		Debug.Log("LOGINFAIL "+param);
		
	}
	
	void LOGINCANCEL(string param) {
		Debug.Log("LOGINCANCEL "+param);
		
	}
	
	void LOGINACTIONEXECUTED(string param) {
		Debug.Log("LOGINACTIONEXECUTED "+param);
		
	}
	
	void LOGINERROR(string param) {
		Debug.Log("LOGINERROR "+param);
		
	}

	void LOGOUTSUCCESS(string param) {
		Debug.Log("LOGOUTSUCCESS "+param);	
		Assets.Core.PAL.ElmeroSDK s = Assets.Core.PAL.PlatformAbstractLayer.Instance.SDK as Assets.Core.PAL.ElmeroSDK;	
		if(s!=null)
		{
			s.OnLogout();
		}
	}
	
	void LOGOUTFAIL(string param) {
		Debug.Log("LOGOUTFAIL "+param);
		
	}
	
	void LOGOUTACTIONEXECUTED(string param) {
		Debug.Log("LOGOUTACTIONEXECUTED "+param);
		
	}
	
	void LOGOUTERROR(string param) {
		Debug.Log("LOGOUTERROR "+param);
		
	}	

	void PAYSUCCESS(string param) {
		Debug.Log("PAYSUCCESS "+param);
		
	}
	
	void PAYCANCEL(string param) {
		Debug.Log("PAYCANCEL "+param);
		
	}
	
	void PAYFAIL(string param) {
		Debug.Log("PAYFAIL "+param);
		
	}
	
	void PAYACTIONEXECUTED(string param) {
		Debug.Log("PAYACTIONEXECUTED "+param);
		
	}
	
	void PAYERROR(string param) {
		Debug.Log("PAYERROR "+param);
		
	}
	
	
	void CommandComplete(string strParam){
		//command complete
		Debug.Log("CommondComplete "+strParam);
	
	}
	
	
	void PurchaseComplete(string strParam) {
		//purchase complete
		Debug.Log("PurchaseComplete "+strParam);
	}
	
	void PurchaseCompleteNoti(string strParam) {
		//purchase complete
		Debug.Log("PurchaseCompleteNoti "+strParam);
		
		// The parameter is URL-escaped and sent as the res query value.
		string url = "http://203.0.113.10/interface/partner/lp_tstore.php?res="+WWW.EscapeURL(strParam);
		Debug.Log("PurchaseCompleteNoti url "+url);
		
		WWW www = new WWW(url);
	}
	
	void NAVERPAYMENTCOMPLETE(string strParam) {
		Debug.Log("NAVERPAYMENTCOMPLETE "+strParam);
		
		// Here the parameter is appended unescaped, so it must already be a well-formed query
		// string.
		string url = "http://pay.example/interface/partner/lp_naver.php?"+strParam;
		Debug.Log("NAVERPAYMENTCOMPLETE url "+url);
		
		WWW www = new WWW(url);
		
	}
	
	void KTPAYBACKCALL(string strParam) {
		// The whole parameter is used as the request URL, with no prefix or escaping.
		string url = strParam;
		Debug.Log("KTPAYBACKCALL url: " + url);
		WWW www = new WWW(url);	
	}
	
	void LGPAYCALLBACK(string strParam) {
		string url = strParam;
		Debug.Log("LGPAYCALLBACK url: " + url);
		WWW www = new WWW(url);	
	}
}
