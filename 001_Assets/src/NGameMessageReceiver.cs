/*
 * Pairs a login token and a user-info string that arrive as two separate messages, in either
 * order. Whichever arrives second sends "token|userinfo" to NGameSDK.OnLoginRsp, with the user
 * info trimmed, and then clears both fields for the next login.
 */
using UnityEngine;
using Assets.Core.PAL;

public class NGameMessageReceiver : MonoBehaviour {

    string _token;
    string _usrInfo;

    // Use this for initialization
    void Start () {
	}

    //登录ticket
    void LOGINTOKEN(string noti)
    {
        _token = noti;
        if (_token != null && _usrInfo != null)
        {
            NGameSDK sdk = PlatformAbstractLayer.Instance.SDK as NGameSDK;
            if (sdk != null)
            {
                sdk.OnLoginRsp(_token + "|" + _usrInfo.Trim());
            }
            // Both fields are cleared even when the active SDK is not an NGameSDK, so a leftover
            // half never pairs with the next login.
            _token = null;
            _usrInfo = null;
        }

        Debug.Log("LOGINTOKEN " + noti);       
    }



    //登录userinfo
    void LOGINUSERINFO(string noti)
    {
        _usrInfo = noti;
        if (_token != null && _usrInfo != null)
        {

            NGameSDK sdk = PlatformAbstractLayer.Instance.SDK as NGameSDK;
            
            if (sdk!=null)
            {
                sdk.OnLoginRsp(_token + "|" + _usrInfo.Trim());
            }
            _token = null;
            _usrInfo = null;
        }

        Debug.Log("LOGINUSERINFO " + noti);
    }



}
