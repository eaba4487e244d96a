/*
 * Forwards native SDK notifications to TBSDK when it is the active SDK of PlatformAbstractLayer,
 * logging through UnityNSLogger. Update, init and login messages each pass one keyed value taken
 * out with DRAVEVANHelper.ParseUrlParaByKey. Logout and leave-platform call their TBSDK hooks, and
 * the order and purchase results are only logged.
 */
using UnityEngine;
using Assets.Core.PAL;
using Assets.Core.Helper;

public class TBMessageReceiver : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    
	}
	
	void appVersionUpdateDidFinish(string strUpdateNotify)
    {
        TBSDK sdk = PlatformAbstractLayer.Instance.SDK as TBSDK;
        if (sdk != null)
        {
            string result = DRAVEVANHelper.ParseUrlParaByKey(strUpdateNotify, "updateResult");
            sdk.OnSDKCheckUpdate(result);
        }

        UnityNSLogger.Log("tb sdk appVersionUpdateDidFinish:" + strUpdateNotify);
    }

    void initDidFinish(string param)
    {
        UnityNSLogger.Log("initDidFinish " + param);

        TBSDK sdk = PlatformAbstractLayer.Instance.SDK as TBSDK;
        if (sdk != null)
        {
            //param       是否升级成功。
            string result = DRAVEVANHelper.ParseUrlParaByKey(param, "updateResult");
            // OnSDKInit receives the updateResult value parsed from the message, the same key that
            // appVersionUpdateDidFinish reads.
            sdk.OnSDKInit(result);
        }
    }
    void loginResult(string param)
    {
        // Logged before the SDK check, so the raw message is recorded even when TBSDK is not
        // active.
        UnityNSLogger.Log("loginResult " + param);
        TBSDK sdk = PlatformAbstractLayer.Instance.SDK as TBSDK;
        if(sdk!=null)
        {
            string result = DRAVEVANHelper.ParseUrlParaByKey(param, "redefineRes");
            sdk.OnLoginRsp(result);
            
        }

    }
    void logoutResult(string param)
    {
        UnityNSLogger.Log("logoutResult " + param);

        TBSDK sdk = PlatformAbstractLayer.Instance.SDK as TBSDK;
        if(sdk!=null)
        {
            sdk.OnLogout();
        }
    }
    void leavePlatform(string param)
    {
        UnityNSLogger.Log("leavePlatform " + param);
        TBSDK sdk = PlatformAbstractLayer.Instance.SDK as TBSDK;
        if(sdk!=null)
        {
            // Unlike the other handlers, this one passes the raw parameter through without parsing
            // a key out of it.
            sdk.OnLeavePlatform(param);

        }
    }

    void checkOrderSuccess(string param)
    {
        // The order and purchase handlers below only log; nothing here changes game state for
        // them.
        UnityNSLogger.Log("checkOrderSuccess " + param);
    }

    void checkOrderFail(string param)
    {
        UnityNSLogger.Log("checkOrderFail " + param);
    }

    void TBBuyGoodsDidCancelByUser(string param)
    {
        UnityNSLogger.Log("TBBuyGoodsDidCancelByUser " + param);
    }

    void TBBuyGoodsDidStartRechargeWithOrder(string param)
    {
        UnityNSLogger.Log("TBBuyGoodsDidStartRechargeWithOrder " + param);
    }

    void TBBuyGoodsDidFailedWithOrder(string param)
    {
        UnityNSLogger.Log("TBBuyGoodsDidFailedWithOrder " + param);
    }

    void TBBuyGoodsDidSuccessWithOrder(string param)
    {
        UnityNSLogger.Log("TBBuyGoodsDidSuccessWithOrder " + param);
    }
}
