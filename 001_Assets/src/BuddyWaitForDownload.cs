/*
 * Checks whether character resources for the master player's level are ready and then sends
 * OnCharacterReady to a host object, either at once or after a coroutine finishes. While waiting,
 * it shows a hint label and a loading icon. It rewrites the hint with any progress strings the
 * resource check yields. If the check yields the resource manager's error string, the coroutine
 * stops with an error hint and sends no message.
 */
using UnityEngine;
using System.Collections;

using Assets.Core;
using Assets.Core.ResMgr;
using Assets.GameLogic.GameModules.CharacterModule;

public class BuddyWaitForDownload : MonoBehaviour
{
    bool bWaitState = false;
    public UILabel goHint;
    public GameObject goLoadingIcon;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void Awake()
    {
        bWaitState = false;
    }

    public void CheckDownload(GameObject hostGO)
    {
        //check recource
        goHint.gameObject.SetActiveRecursively(false);
        goLoadingIcon.SetActiveRecursively(false);
        // The level handed to the readiness check is the master player's Version attribute.
        uint nLevel = Module<CharacterManager>.Instance.MasterPlayer().GetAttribute(CProto.CONSTANT.Version);

        if (ResourceMgr.Instance.CharactersReadyForThisLevel((int)nLevel))
        {
            hostGO.SendMessage("OnCharacterReady", hostGO, SendMessageOptions.DontRequireReceiver); 
        }
        else
        {
            goHint.gameObject.SetActiveRecursively(true);
            goLoadingIcon.SetActiveRecursively(true);
            StartCoroutine(SynCheckCoroutine((int)nLevel, hostGO));
        }
    }

    /// <summary>
    /// Looks at the enumerator's last value. The ResourceMgr error string sets the error hint and
    /// returns true. Any other string is appended to the loading hint as progress, and a non-string
    /// value changes nothing and returns false.
    /// </summary>
    bool CheckLoadingMsgFailed(IEnumerator e)
    {
        bool bRet = false;
        if (e.Current is string)
        {
            string szRet = e.Current as string;
            if (szRet != null)
            {
                if (szRet == ResourceMgr.ResourceMgrErrMagicString)
                {
                    goHint.text = Localization.GetString("preload_loadbarrackErr");
                    bRet = true;
                }
                else
                    goHint.text = Localization.GetString("preload_loadbarrack") + " " + szRet;
            }
        }
        return bRet;
    }

    IEnumerator SynCheckCoroutine(int nLevel, GameObject hostGO)
    {
        this.bWaitState = true;

        // BeginCheck and PrepareCheckCharacterRes run first. The enumerator from EndCheck is then
        // stepped here, and each value it produces is passed on to Unity's coroutine.
        ResourceMgr.Instance.BeginCheck();
        ResourceMgr.Instance.PrepareCheckCharacterRes(string.Empty, false);
        IEnumerator e = ResourceMgr.Instance.EndCheck();
        while (e.MoveNext())
        {
            // After a failure, bWaitState stays true and the hint and icon remain visible.
            if (CheckLoadingMsgFailed(e))
                yield break;
            yield return e.Current;
        }

        bWaitState = false;
        // A host destroyed during the wait compares equal to null, so no message is sent and the
        // indicators are left showing.
        if (hostGO != null)
        {
            goHint.gameObject.SetActiveRecursively(false);
            goLoadingIcon.SetActiveRecursively(false);
            hostGO.SendMessage("OnCharacterReady", hostGO, SendMessageOptions.DontRequireReceiver);
        }
    }
}
