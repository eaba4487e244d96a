// Stand-in for NGUI's UIButton: a button that tints its target on hover and press; it draws nothing here.
using UnityEngine;

public class UIButton : MonoBehaviour
{
}
