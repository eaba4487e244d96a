using System.Collections;
using UnityEngine;

public class ResourceMgr : MonoBehaviour
{
    private static ResourceMgr _instance;

    public static ResourceMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("ResourceMgr");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<ResourceMgr>();
            }
            return _instance;
        }
    }

    public const string ResourceMgrErrMagicString = "ResourceMgrErr";

    private System.Collections.Generic.List<string> _checkList = new System.Collections.Generic.List<string>();

    /// <summary>
    /// The characters' models ship inside the build here, so those of every level are ready.
    /// </summary>
    public bool CharactersReadyForThisLevel(int level)
    {
        return true;
    }

    public void BeginCheck()
    {
        _checkList.Clear();
    }

    public void PrepareCheckCharacterRes(string name, bool force)
    {
        _checkList.Add(name);
    }

    /// <summary>
    /// Yields the name of each listed resource as it is found, or ResourceMgrErrMagicString for one
    /// that is missing.
    /// </summary>
    public IEnumerator EndCheck()
    {
        foreach (string name in _checkList)
        {
            yield return string.IsNullOrEmpty(name) || Resources.Load(name) != null ? name : ResourceMgrErrMagicString;
        }
        _checkList.Clear();
    }

    public void RunTask(IEnumerator task)
    {
        StartCoroutine(task);
    }

    public static Object Load(string path)
    {
        return Resources.Load(path);
    }

    public static Object Load(string path, System.Type type)
    {
        return Resources.Load(path, type);
    }
}
