/*
 * Declares an empty MonoBehaviour; attaching it adds no fields and no per-frame behavior.
 */
using UnityEngine;

public class Revert : MonoBehaviour {
}
