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
