/*
 * Receives the native login callbacks and keeps the last token info received. A non-empty token
 * message is parsed into a QH360TokenInfo and exposed read-only through TokenInfo, which other
 * code reaches through the static Instance. A non-empty user-info message is forwarded to
 * QH360SDK.OnLoginRsp. The remaining platform notifications only log or do nothing.
 */
using UnityEngine;
using Assets.Core.PAL;

public class QH360SDKMessageReceiver : MonoBehaviour {
    /// <summary>
    /// Set in Awake by the first receiver only. A later receiver does not replace it, and nothing
    /// here resets it when that first object is destroyed.
    /// </summary>
    public static QH360SDKMessageReceiver Instance;

    /// <summary>
    /// Null until the first non-empty token message arrives; an empty or null message keeps the
    /// previous value.
    /// </summary>
    private QH360TokenInfo _tokenInfo;

    public QH360TokenInfo TokenInfo
    {
        get { return _tokenInfo; }
    }

	// Use this for initialization
    void Awake() {
        if (Instance == null)
        {
            Instance = this;
        }
        
	}

    // Use this for initialization
    void Start()
    {

    }

    void QH360SDKsetTokenInfo(string result)
    {
        Debug.Log("360sdk call back TokenInfo");
        Debug.Log(result);
        if (!string.IsNullOrEmpty(result))
        {
            Debug.Log("360sdk call back TokenInfo");
            _tokenInfo = new QH360TokenInfo(result);

        }

    }

    void QH360SDKsetUserInfo(string result)
    {
        Debug.Log("360sdk call back useinfo");
        Debug.Log(result);

        // Empty or null user info is dropped without calling the SDK.
        if (!string.IsNullOrEmpty(result))
        {
            QH360SDK sdk = PlatformAbstractLayer.Instance.SDK as QH360SDK;
            if (sdk != null)
            {
                sdk.OnLoginRsp(result);
                Debug.Log(result);
            }
        }

    }


    /// <summary>
    /// The clear message is received but changes nothing, including the stored token info.
    /// </summary>
    void QH360SDKClear()
    {

        
    }

    void kDJPlatformRegResultNotification(string noti)
    {
        Debug.Log("kDJPlatformRegResultNotification");
        
    }

    void kDJPlatformLoginResultNotification(string noti)
    {
        Debug.Log("kDJPlatformLoginResultNotification");
        
    }

    void kDJPlatformLoginGiveupNotification(string noti)
    {
        QH360SDK sdk = PlatformAbstractLayer.Instance.SDK as QH360SDK;
        if (sdk != null)
        {

        }
        Debug.Log("kDJPlatformLoginGiveupNotification");
    }

    void kDJPlatformLogotResultNotification(string noti)
    {
        QH360SDK sdk = PlatformAbstractLayer.Instance.SDK as QH360SDK;
        if (sdk != null)
        {

        }
    }

    void kDJPlatformReadMemberInfoResultNotification(string noti)
    {
        QH360SDK sdk = PlatformAbstractLayer.Instance.SDK as QH360SDK;
        if (sdk != null)
        {

        }
        Debug.Log("kDJPlatformReadMemberInfoResultNotification");

    }

    void kDJPlatformMemberCenterCloseNotification(string noti)
    {

        QH360SDK sdk = PlatformAbstractLayer.Instance.SDK as QH360SDK;
        if (sdk != null)
        {

        }
        Debug.Log("kDJPlatformMemberCenterCloseNotification");

    }

    void kDJPlatformPaymentResultNotification(string noti)
    {

    }

    void kdjPlatformPaymentGiveupNotification(string noti)
    {
        Debug.Log("kdjPlatformPaymentGiveupNotification");
    }
    
}
