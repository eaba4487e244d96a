/*
 * Holds the main function buttons and the FinishEvent hook for listeners. Folding hides or shows
 * every direct child and turns all colliders below it off or on with them.
 */
using UnityEngine;

/// <summary>
/// The main function buttons; tells its listeners when a function has finished opening.
/// </summary>
public class MainButtonController : MonoBehaviour
{
    public delegate void FinishOpenFunction(bool poped);

    public static MainButtonController Instance;

    public event FinishOpenFunction FinishEvent;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        GetComponentInChildren<ActivityButton>().InitialActivityButton();
    }

    public void EnableCollider(bool enable)
    {
        foreach (Collider collider in GetComponentsInChildren<Collider>(true))
        {
            collider.enabled = enable;
        }
    }

    /// <summary>
    /// Colliders are fetched including inactive objects, so unfolding re-enables the colliders on
    /// children that folding had hidden.
    /// </summary>
    public void FoldButtons(bool fold)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(!fold);
        }
        EnableCollider(!fold);
    }
}
