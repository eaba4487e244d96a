using UnityEngine;

/// <summary>
/// Camera effect that draws the scene in grey, as while the player waits to revive.
/// </summary>
public class GrayscaleEffect : MonoBehaviour
{
}
