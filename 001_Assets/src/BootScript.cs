using System;
using Assets.Core;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.MessageModule;
using Assets.GameLogic.GameModules.PackModule;
using Assets.GameLogic.GameModules.VIPModule;
using Assets.GameLogic.GameModules.ServerTime;
using Assets.GameLogic.GameModules.RelationshipModule;
using UnityEngine;

/// <summary>
/// The program's start: brings up the UI root with MainUI, its areas and stacks, connects to the
/// game server the settings name, and pumps the connection every frame.
/// </summary>
public class BootScript : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        BuildUIRoot();
        _ = Module<CharacterManager>.Instance;
        _ = Module<PackObjManager>.Instance;
        _ = Module<Assets.GameLogic.GameModules.LotteryManager.LotteryManager>.Instance;
        _ = Module<GetServerTimeManager>.Instance;
        _ = Module<RelationshipManager>.Instance;
        _ = Module<Assets.GameLogic.GameModules.BuddyModule.BuddyManager>.Instance;
        _ = Module<Assets.GameLogic.GameModules.DestinyModule.DestinyManager>.Instance;
        _ = Module<Assets.GameLogic.GameModules.MiracleModule.MiracleMgr>.Instance;
        _ = Module<Assets.GameLogic.GameModules.QuestModule.QuestModule>.Instance;
        _ = Module<Assets.GameLogic.GameModules.OperaModule.OperaModule>.Instance;
        _ = Module<Assets.GameLogic.GameModules.Worldmap.WorldmapModule>.Instance;
        _ = Module<Assets.GameLogic.GameModules.TattooModule.TattooModule>.Instance;
        _ = Module<Assets.GameLogic.GameModules.DungeonModule.DungeonModule>.Instance;
        Module<GameOnlineManager>.Instance.ConnectServer();
        Module<VIPManager>.Instance.InitialInfoData();
        Module<CharacterManager>.Instance.PlayerInfoChangeEvent -= Module<VIPManager>.Instance.RefreshVipLevel;
        Module<CharacterManager>.Instance.PlayerInfoChangeEvent += Module<VIPManager>.Instance.RefreshVipLevel;
    }

    void Update()
    {
        Module<GameOnlineManager>.Instance.Update();
        Module<MessageModule>.Instance.Update();
    }

    private static void BuildUIRoot()
    {
        var root = new GameObject("UI Root");
        root.AddComponent<Camera>().orthographic = true;
        root.AddComponent<UICamera>();
        root.AddComponent<DragController>();
        root.AddComponent<MainUI>();
        root.AddComponent<UILoadTriggle>();
        foreach (MainUI.UIAreas area in Enum.GetValues(typeof(MainUI.UIAreas)))
        {
            Child(root, area.ToString(), typeof(UIArea)).GetComponent<UIArea>().Area = area;
        }
        foreach (UIStack.StackName name in Enum.GetValues(typeof(UIStack.StackName)))
        {
            if (name != UIStack.StackName.None)
            {
                GameObject go = Child(root, "Stack" + name);
                go.SetActive(false);
                UIStack stack = go.AddComponent<UIStack>();
                stack.Name = name;
                stack.SubStacks = new UIStack.StackName[0];
                go.SetActive(true);
            }
        }
        var msgCenter = (GameObject)Instantiate(PlaceholderPrefab.Build("UIMsgCenter", typeof(UIMsgCenter)));
        msgCenter.name = "UIMsgCenter";
        msgCenter.transform.parent = root.transform;
        UIMsgCenter center = msgCenter.GetComponent<UIMsgCenter>();
        center.WarningColor = Color.red;
        center.NotifyColor = Color.white;
        center.TextSize = new Vector2(24f, 24f);
        center.MessageBox.Show(false);
        var systemMessage = (GameObject)Instantiate(PlaceholderPrefab.Build("SystemMessage", typeof(SystemMessageView)));
        systemMessage.name = "SystemMessage";
        systemMessage.transform.parent = root.transform;
        TweenPosition scroll = systemMessage.GetComponent<SystemMessageView>().moveTween;
        scroll.eventReceiver = systemMessage;
        scroll.callWhenFinished = "ShowNextMsg";
        var tip = (GameObject)Instantiate(PlaceholderPrefab.Build("UIRelationshipTip", typeof(UIRelationshipTip)));
        tip.name = "UIRelationshipTip";
        tip.transform.parent = root.transform;
        UIRelationshipTip relationshipTip = tip.GetComponent<UIRelationshipTip>();
        DestroyImmediate(relationshipTip.UICamera.gameObject);
        relationshipTip.UICamera = root.GetComponent<Camera>();
        GameObject tipButton = relationshipTip.Button;
        tipButton.transform.parent = relationshipTip.Panel.transform;
        relationshipTip.ButtonText.transform.parent = tipButton.transform;
        relationshipTip.ButtonText.name = "Label";
        Child(tipButton, "Background");
        tipButton.AddComponent<BoxCollider>();
        UIButtonMessage tipMessage = tipButton.AddComponent<UIButtonMessage>();
        tipMessage.target = tip;
        tipMessage.functionName = "OnBtnClick";
        GameObject buttons = Child(root, "MainButtons", typeof(MainButtonController));
        foreach (string block in MainUI.BlockNames)
        {
            Child(buttons, block, typeof(BoxCollider), typeof(UIToggleButton)).GetComponent<UIToggleButton>().ToggleUIName = block;
        }
        buttons.AddComponent<FunctionView>();
        Child(root, "IconFlyin", typeof(IconFlyin));
        GameObject revert = Child(root, "Revert", typeof(RevertFlash));
        revert.SetActive(false);
        root.GetComponent<MainUI>().revert = revert;
        GameObject tyro = Child(root, "TyroUI", typeof(TyroUI));
        Child(tyro, "sprites", typeof(UISprite));
        Child(tyro, "Label", typeof(UILabel));
    }

    private static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        foreach (Type type in components)
        {
            go.AddComponent(type);
        }
        return go;
    }

    public static void OpenAndroidNotification(bool open)
    {
        using (var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            player.CallStatic("setNotificationEnabled", open);
        }
    }
}
