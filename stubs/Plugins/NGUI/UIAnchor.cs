// Stand-in for NGUI's UIAnchor: keeps its object at a side of the screen of the camera it is given;
// nothing is drawn here, so it only keeps that camera.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public Camera uiCamera;
}
