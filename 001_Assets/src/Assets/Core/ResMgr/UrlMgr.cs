/*
 * Reads web page addresses and a behaviour flag from process environment variables, falling back
 * to built-in defaults when a variable is unset.
 */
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

        public string strBulletinDetailUrl
        {
            get { return Environment.GetEnvironmentVariable(BulletinSetting) ?? "http://127.0.0.1/bulletin/"; }
        }

        public string strBulletinListUrl
        {
            // This is plain concatenation, so the base needs its trailing slash for list.json to
            // land inside it.
            get { return strBulletinDetailUrl + "list.json"; }
        }

        public string strSpyBehavior
        {
            get { return Environment.GetEnvironmentVariable(SpyBehaviorSetting) ?? "0"; }
        }

        public bool CanShowActivityBulletin
        {
            // True only when BULLETIN_URL is set; the default base does not count.
            get { return Environment.GetEnvironmentVariable(BulletinSetting) != null; }
        }
    }
}
