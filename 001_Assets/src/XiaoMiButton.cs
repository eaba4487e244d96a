/*
 * Deactivates its whole object tree every Update; clicks do nothing.
 */
using UnityEngine;
using Assets.Core;

public class XiaoMiButton : MonoBehaviour {

    void Update()
    {
        gameObject.SetActiveRecursively(false);
    }

    void OnClick()
    {
    }
}
