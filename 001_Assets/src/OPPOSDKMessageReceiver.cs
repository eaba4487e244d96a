/*
 * Handles callbacks from the native login and payment layer. User info on success goes to
 * OPPOSDK.OnLoginRsp. A re-login notice of "true" logs the player out of the game server. Payment
 * results show a localized success or failure notice.
 */
using UnityEngine;
using Assets.Core.PAL;
using Assets.Core.Helper;
using Assets.Core;
using Assets.GameLogic.GameModules.GameOnlineModule;

public class OPPOSDKMessageReceiver : MonoBehaviour {
	
	// Use this for initialization
    public OPPOSDKMessageReceiver()
    {

    }

    
    /// <summary>
    /// userInfo is ignored here; the login response is sent from onNearMeGetUserInfoOKCallback.
    /// </summary>
    void onNearMeLoginCallback(string userInfo) {
		Debug.Log("onNearMeLoginCallback");
        
	}

    void onNearMeGetUserInfoFailureCallback()
    {
        Debug.Log("onNearMeGetUserInfoFailureCallback");

    }

    void onNearMeReLoginCallback(string reLonginInfo)
    {
        Debug.Log("onNearMeReLoginCallback");
        if (reLonginInfo == "true")
        {
            Module<GameOnlineManager>.Instance.LogoutServer();
        }
    }

    void onNearMeGetUserInfoOKCallback(string userInfo)
    {
        Debug.Log("oppologin-callback");
        OPPOSDK _instance = PlatformAbstractLayer.Instance.SDK as OPPOSDK;
        if(_instance != null)
        {
            _instance.OnLoginRsp(userInfo);
            Debug.Log("userInfo"+userInfo);
        }
    }

	void onNearMePaymentCallback(string result) {
        Debug.Log("onNearMePaymentCallback");
        // Only the exact text "true" counts as success. Anything else, including "True", shows the
        // failure notice, and result must not be null.
        if (result.Equals("true"))
        {
            UIMsgCenter.Notify(Localization.GetString("buy_success"), false);
        }
        else
        {
            UIMsgCenter.Notify(Localization.GetString("buy_false"), false);
        }
	}

	void onNearMeShowChargeCallback() {
		Debug.Log("onNearMeShowChargeCallback");
	}
}
