using UnityEngine;

/// <summary>
/// Image post-processing: a full-screen effect (a fade) lives under the given parent for its duration.
/// </summary>
public class IppManager
{
    private static IppManager _instance;

    public static IppManager Instance
    {
        get { return _instance ?? (_instance = new IppManager()); }
    }

    public GameObject CreateImageEffect(GameObject parent, string effectName, float time)
    {
        GameObject effect = new GameObject(effectName);
        if (parent != null)
        {
            effect.transform.parent = parent.transform;
        }
        Object.Destroy(effect, time);
        return effect;
    }
}
