/*
 * Deactivates its object once DisableTime seconds pass without a Refresh, and raises
 * onDisableEvent whenever the object is disabled.
 */
using UnityEngine;

public class AutoDisable : MonoBehaviour
{
    public delegate void OnDisableDelegate();

    public event OnDisableDelegate onDisableEvent;

    public float DisableTime = 1.0f;

    float _elapsed = 0.0f;

    public void Refresh()
    {
        // Starting again from zero gives a full DisableTime before deactivation.
        _elapsed = 0.0f;
    }

    void Update()
    {
        _elapsed += Time.deltaTime;
        if (_elapsed >= DisableTime)
        {
            gameObject.active = false;
        }
    }

    void OnDisable()
    {
        if (onDisableEvent != null)
        {
            onDisableEvent();
        }
    }
}
