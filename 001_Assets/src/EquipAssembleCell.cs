using UnityEngine;

/// <summary>
/// A material cell of the assemble screen; check_Path is set while the player follows a material's path to the world map.
/// </summary>
public class EquipAssembleCell : MonoBehaviour
{
    public static bool check_Path;
}
