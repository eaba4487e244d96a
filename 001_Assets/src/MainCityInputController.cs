using Assets.GameLogic.GameModules.MainCityModule;
using UnityEngine;

/// <summary>
/// The player's input in the main city: selecting a unit moves the camera to it.
/// </summary>
public class MainCityInputController : MonoBehaviour
{
    public static MainCityInputController Instance;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void SelectAndGotoITAUnit(InteractiveUnit unit)
    {
        if (unit != null && CameraController.Instance != null)
        {
            CameraController.Instance.MoveTo(unit.transform.position);
        }
    }
}
