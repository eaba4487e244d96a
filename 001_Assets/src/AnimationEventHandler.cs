/*
 * Looks up a bind point by name anywhere below this object.
 */
using Assets.Core.Helper;
using UnityEngine;

public class AnimationEventHandler : MonoBehaviour
{
    public Transform getBindPointbyName(string name)
    {
        return DRAVEVANHelper.GetChildRecursively(gameObject, name);
    }
}
