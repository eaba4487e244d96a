/*
 * In Awake, registers this transform with MainUI under the chosen Area.
 */
using UnityEngine;

public class UIArea : MonoBehaviour
{
    public MainUI.UIAreas Area;

    void Awake()
    {
        MainUI.Instance.RegisterUIArea(Area, this.transform);
    }
}
