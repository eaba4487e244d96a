using System;

namespace Assets.Core.ResMgr
{
    /// <summary>
    /// Addresses of the web pages the game shows; their base comes from the BULLETIN_URL setting.
    /// </summary>
    public class UrlMgr
    {
        public const string BulletinSetting = "BULLETIN_URL";
        public const string SpyBehaviorSetting = "SPY_BEHAVIOR";

        private static UrlMgr _instance;

        public static UrlMgr Instance
        {
            get { return _instance ?? (_instance = new UrlMgr()); }
        }

        public string strBulletinDetailUrl;
        public string strBulletinListUrl;
        public string strSpyBehavior;
        public bool CanShowActivityBulletin;

        private UrlMgr()
        {
            strBulletinDetailUrl = Environment.GetEnvironmentVariable(BulletinSetting) ?? "http://127.0.0.1/bulletin/";
            strBulletinListUrl = strBulletinDetailUrl + "list.json";
            strSpyBehavior = Environment.GetEnvironmentVariable(SpyBehaviorSetting) ?? "0";
            CanShowActivityBulletin = Environment.GetEnvironmentVariable(BulletinSetting) != null;
        }
    }
}
