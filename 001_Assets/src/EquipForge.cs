using Assets.GameLogic.GameModules.ItemBagModule;
using Assets.GameLogic.GameModules.PackModule;
using UnityEngine;

/// <summary>
/// The equipment forge screen: the roles wearing equipment and the bag on the left, the chosen
/// role's equipment in the middle, the forge panel on the right. Awake wires the buttons and the
/// payment choices to the forge panel; copper payment is the default.
/// </summary>
public class EquipForge : MonoBehaviour
{
    public static EquipForge Instance;

    public ForgePanel ForgePanel;
    public RoleList RoleList;
    public EquipList EquipList;
    public GameObject EquipItem;

    void Awake()
    {
        Instance = this;
        EquipItem.SetActive(false);
        Wire(ForgePanel.ForgeBtn.gameObject, "OnForgeClick");
        Wire(ForgePanel.OneForgeBtn.gameObject, "OneKeyForge");
        Listen(ForgePanel.uicheckbox_useMoney, "OnUseGold", true, ForgePanel.transform);
        Listen(ForgePanel.uicheckbox_useGold, "OnUseCrystal", false, ForgePanel.transform);
        Listen(ForgePanel.UseMoney, "OnUseMoney", false, null);
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
        ItemBag.Instance.Container.ContainerChangeEvent -= RoleList.OnBagContainerReset;
    }

    public void OnUIToggle(UIBlock ui)
    {
        if (ui.Opened)
        {
            ItemBag.Instance.Container.ContainerChangeEvent += RoleList.OnBagContainerReset;
            RoleList.RefreshView();
        }
        else
        {
            ItemBag.Instance.Container.ContainerChangeEvent -= RoleList.OnBagContainerReset;
        }
    }

    /// <summary>
    /// Redraws the forge panel and the equipment line showing the given equipment.
    /// </summary>
    public void RefreshEquip(EquipObj equip)
    {
        ForgePanel.RefreshEquip(equip);
        foreach (EquipItem item in EquipList.GetComponentsInChildren<EquipItem>())
        {
            if (item.Equip == equip)
            {
                item.Reset(equip);
                item.SelectedBG.enabled = EquipList.Selected == equip;
            }
        }
    }

    private void Wire(GameObject button, string functionName)
    {
        UIButtonMessage message = button.GetComponent<UIButtonMessage>();
        if (message == null)
        {
            message = button.AddComponent<UIButtonMessage>();
        }
        message.target = ForgePanel.gameObject;
        message.functionName = functionName;
    }

    private void Listen(UICheckbox checkbox, string functionName, bool startsChecked, Transform radioRoot)
    {
        checkbox.eventReceiver = ForgePanel.gameObject;
        checkbox.functionName = functionName;
        checkbox.startsChecked = startsChecked;
        checkbox.radioButtonRoot = radioRoot;
    }
}
