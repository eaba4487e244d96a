/*
 * Handles named messages from the native SDK layer and forwards them to Nd91SDK when it is the
 * active SDK of PlatformAbstractLayer. Most handlers take one value out of the message with
 * DRAVEVANHelper.ParseUrlParaByKey and pass it on. Each handler logs after forwarding, whether or
 * not an Nd91SDK was found. Low-memory warnings only set a shared flag, and Unity's pause callback
 * is forwarded as well.
 */
using UnityEngine;
using Assets.Core.PAL;
using Assets.Core.Helper;

public class NdMessageReceiver : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    
	}

    void appVersionUpdateDidFinish(string strUpdateNotify)
    {
        Nd91SDK sdk = PlatformAbstractLayer.Instance.SDK as Nd91SDK;
        if (sdk != null)
        {
            string result=DRAVEVANHelper.ParseUrlParaByKey(strUpdateNotify, "updateResult");
            sdk.OnSDKCheckUpdate(result);
        }

        Debug.Log("91 sdk appVersionUpdateDidFinish:" + strUpdateNotify);
    }

    void kNdCPLoginNotification(string strLoginNotiy)
    {
         
        Nd91SDK sdk = PlatformAbstractLayer.Instance.SDK as Nd91SDK;
        if (sdk != null)
        {
            string result = DRAVEVANHelper.ParseUrlParaByKey(strLoginNotiy, "redefineRes");
            sdk.OnLoginRsp(result);
        }

        Debug.Log("91 sdk login:" + strLoginNotiy); 
    }

    void kNdCPInitDidFinishNotification(string strInitNotify)
    {
        Nd91SDK sdk = PlatformAbstractLayer.Instance.SDK as Nd91SDK;
        if (sdk != null)
        {
            // The message content is ignored, and OnSDKInit always receives "ok".
            sdk.OnSDKInit("ok");
        }

        Debug.Log("91 sdk kNdCPInitDidFinishNotification:");
       
    }
    

    void kNdCPLeavePlatformNotification(string strLeavePlatform)
    {
        Nd91SDK sdk = PlatformAbstractLayer.Instance.SDK as Nd91SDK;
        if (sdk != null)
        {
            string result = DRAVEVANHelper.ParseUrlParaByKey(strLeavePlatform, "redefineRes");
            sdk.OnLeavePlatform(result);
        }

        Debug.Log("91 sdk kNdCPLeavePlatformNotification:");
    }

    void kNdCPSessionInvalidNotification(string strResult)
    {
        Nd91SDK sdk = PlatformAbstractLayer.Instance.SDK as Nd91SDK;
        if (sdk != null)
        {
            sdk.OnSessionInvalid();
        }

        Debug.Log("91 sdk kNdCPSessionInvalidNotification:");
    }

    void LowMemoryWarning(string strResult)
    {
        
        // Sets a static flag on DRAVEVANHelper that other code can read; nothing here clears it.
        DRAVEVANHelper.LowMemWaring = true;
        Debug.Log(" LowMemoryWarning:");
    }

    /// <summary>
    /// Unity calls this on the component when the app is paused or resumed, with bPause true on
    /// pause.
    /// </summary>
    void OnApplicationPause(bool bPause)
    {
        Debug.Log(" OnApplicationPause:" + bPause.ToString());
        Nd91SDK sdk = PlatformAbstractLayer.Instance.SDK as Nd91SDK;
        if (sdk != null)
        {
            sdk.OnApplicationPause(bPause);
        }
    }
    
}
