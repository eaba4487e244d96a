using UnityEngine;
using VersionAll;
using Facebook;
using Assets.Core;
/// <summary>
/// Empty behaviour; both methods do nothing.
/// </summary>
public class PositionChange : MonoBehaviour {

    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {
    
    }
}
