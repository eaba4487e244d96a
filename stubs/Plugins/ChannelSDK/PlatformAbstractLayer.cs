// Stand-in for the platform layer over the channel SDKs (91, PP, TB, 360, OPPO, Wandoujia, Sina,
// Ruigao, NGame, Nineone, Elmero, YingYongBao): no channel SDK runs here, so PlatformAbstractLayer
// has none unless a caller sets one. Nobody is signed in: each callback is logged and signs no
// one in.
using UnityEngine;

namespace Assets.Core.PAL
{
    public abstract class SDKInterface
    {
        public abstract string GetSDKName();
    }

    public class PlatformAbstractLayer
    {
        private static PlatformAbstractLayer _instance;

        public static PlatformAbstractLayer Instance
        {
            get { return _instance ?? (_instance = new PlatformAbstractLayer()); }
        }

        public SDKInterface SDK { get; set; }
    }

    public class ChannelSDK : SDKInterface
    {
        private readonly string _name;

        public string PayUrl { get; set; }

        public ChannelSDK(string name)
        {
            _name = name;
            PayUrl = string.Empty;
        }

        public override string GetSDKName()
        {
            return _name;
        }

        private void Log(string call, string param)
        {
            Debug.Log(_name + " SDK " + call + "(" + param + "): no SDK in this player, nobody signed in");
        }

        public void OnLoginRsp(string result)
        {
            Log("OnLoginRsp", result);
        }

        public void OnLoginRsp(string userName, string uid, string ticket)
        {
            Log("OnLoginRsp", userName + "," + uid);
        }

        public void OnLogout()
        {
            Log("OnLogout", string.Empty);
        }

        public void OnLogOff()
        {
            Log("OnLogOff", string.Empty);
        }

        public void OnSDKInit(string result)
        {
            Log("OnSDKInit", result);
        }

        public void OnSDKCheckUpdate(string result)
        {
            Log("OnSDKCheckUpdate", result);
        }

        public void OnLeavePlatform(string result)
        {
            Log("OnLeavePlatform", result);
        }

        public void OnSessionInvalid()
        {
            Log("OnSessionInvalid", string.Empty);
        }

        public void OnUpdatePass()
        {
            Log("OnUpdatePass", string.Empty);
        }

        public void OnApplicationPause(bool pause)
        {
            Log("OnApplicationPause", pause.ToString());
        }
    }

    public class Nd91SDK : ChannelSDK { public Nd91SDK() : base("91") { } }

    public class PPSDK : ChannelSDK { public PPSDK() : base("PP") { } }

    public class TBSDK : ChannelSDK { public TBSDK() : base("TB") { } }

    public class QH360SDK : ChannelSDK { public QH360SDK() : base("360") { } }

    public class OPPOSDK : ChannelSDK { public OPPOSDK() : base("OPPO") { } }

    public class WandoujiaSDK : ChannelSDK { public WandoujiaSDK() : base("Wandoujia") { } }

    public class SINASDK : ChannelSDK { public SINASDK() : base("Sina") { } }

    public class RuigaoSDK : ChannelSDK { public RuigaoSDK() : base("Ruigao") { } }

    public class NGameSDK : ChannelSDK { public NGameSDK() : base("NGame") { } }

    public class NineoneSDK : ChannelSDK { public NineoneSDK() : base("Nineone") { } }

    public class ElmeroSDK : ChannelSDK { public ElmeroSDK() : base("Elmero") { } }

    public class YingYongBaoSDK : ChannelSDK
    {
        public UserPayInfo userpayInfo;
        public string openId_ = string.Empty;
        public string payToken_ = string.Empty;
        public string pf_ = string.Empty;
        public string pfKey_ = string.Empty;

        public YingYongBaoSDK() : base("YingYongBao") { }
    }

    public class UserPayInfo
    {
        public string extend;
        public string amt;

        public override string ToString()
        {
            return "extend=" + extend + " amt=" + amt;
        }
    }

    /// <summary>
    /// The 360 sign-in token as the SDK hands it over.
    /// </summary>
    public class QH360TokenInfo
    {
        public QH360TokenInfo(string result)
        {
            Debug.Log("360 SDK token " + result);
        }
    }
}
