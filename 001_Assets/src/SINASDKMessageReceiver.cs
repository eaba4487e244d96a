/*
 * Routes login results to the active SDK. onSinaLoginCallback forwards to SINASDK, and
 * onNearMeGetUserInfoOKCallback forwards to OPPOSDK, each only when that type is active. The other
 * handlers do nothing or only log.
 */
using UnityEngine;
using Assets.Core.PAL;

public class SINASDKMessageReceiver : MonoBehaviour {
	
	// Use this for initialization
    public SINASDKMessageReceiver()
    {

    }

   
    void onSinaLoginCallback(string userInfo) {
		Debug.Log("sina-callback");
        SINASDK ant = PlatformAbstractLayer.Instance.SDK as SINASDK;
        if(ant!=null)
        {
            ant.OnLoginRsp(userInfo);
            Debug.Log("userInfo"+userInfo);
        }
	}

	void onNearMeGetUserInfoFailureCallback() {

	}

	void onNearMeGetUserInfoOKCallback(string userInfo) {

		Debug.Log("oppologin-callback");
		OPPOSDK _instance = PlatformAbstractLayer.Instance.SDK as OPPOSDK;
		if(_instance != null)
		{
			_instance.OnLoginRsp(userInfo);
			Debug.Log("userInfo"+userInfo);
		}

	}
	void onSinaPaymentCallback() {
		Debug.Log("onNearMePaymentCallback");
	}

}
