/*
 * Receives named string messages from the native side. When NineoneSDK is the active SDK, it
 * forwards login success to NineoneSDK.OnLoginRsp and logout success to NineoneSDK.OnLogout. Every
 * other login, logout and pay event is only logged.
 */
using UnityEngine;

public class NineoneMessageReceiver : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    
	}
	
	
	void LOGINSUCCESS(string param) {
		Debug.Log("LOGINSUCCESS "+param);	
		// The cast yields null when another SDK is active, so the message is then only logged.
		Assets.Core.PAL.NineoneSDK s = Assets.Core.PAL.PlatformAbstractLayer.Instance.SDK as Assets.Core.PAL.NineoneSDK;	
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
		Assets.Core.PAL.NineoneSDK s = Assets.Core.PAL.PlatformAbstractLayer.Instance.SDK as Assets.Core.PAL.NineoneSDK;	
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
}
