// Stand-in for NGUI's UIImageButton: a button drawn with a sprite per state; it draws nothing here.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
}
