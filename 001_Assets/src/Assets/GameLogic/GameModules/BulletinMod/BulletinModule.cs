/*
 * Fetches the bulletin list over HTTP and keeps it once it arrives. GetBulletinList returns null
 * until the download finishes. It starts the download on the first call, and calls made while
 * loading return null without starting another. After a successful download the JSON is stored and
 * onBulletinList fires; on error the list stays null.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Core.ResMgr;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.GameLogic.GameModules.BulletinMod
{
    public class STBulletinList
    {
        public string bulletinName;
        public string bulletinUrl;
    }

    /// <summary>
    /// The news list, read once from the bulletin list page; listeners hear when it arrives.
    /// </summary>
    public class BulletinModule
    {
        public delegate void BulletinListHandler(List<STBulletinList> bulletinList);

        public event BulletinListHandler onBulletinList;

        private List<STBulletinList> _bulletinList;
        private bool _loading;
        private System.Random _random = new System.Random();

        /// <summary>
        /// A random decimal string from 0 to 99999999.
        /// </summary>
        public string RandomNumber
        {
            get { return _random.Next(100000000).ToString(); }
        }

        public List<STBulletinList> GetBulletinList()
        {
            if (_bulletinList == null && !_loading)
            {
                _loading = true;
                ResourceMgr.Instance.RunTask(LoadList(UrlMgr.Instance.strBulletinListUrl));
            }
            return _bulletinList;
        }

        private IEnumerator LoadList(string url)
        {
            WWW www = new WWW(url);
            yield return www;
            // Cleared before the error check, so a failed fetch lets the next GetBulletinList call
            // start a new download.
            _loading = false;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("BulletinModule " + url + ": " + www.error);
                yield break;
            }
            _bulletinList = JsonConvert.DeserializeObject<List<STBulletinList>>(www.text);
            if (onBulletinList != null)
            {
                onBulletinList(_bulletinList);
            }
        }
    }
}
