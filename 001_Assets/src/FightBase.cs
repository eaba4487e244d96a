/*
 * Holds a fighter's current hit points and finds its animation event handler.
 */
using UnityEngine;

public class FightBase : MonoBehaviour
{
    public int CurrentHP { get; set; }

    public AnimationEventHandler getAnimationEventHandler()
    {
        return GetComponentInChildren<AnimationEventHandler>();
    }
}
