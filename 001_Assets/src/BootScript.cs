/*
 * Starts the client when its object wakes. It keeps itself across scene loads, instantiates the UI
 * root prefab, reads a fixed set of module instances, reports account and server names to
 * TalkingData, connects, and ties VIP level refresh to player info changes. Each frame it pumps
 * the network manager and then the message module.
 */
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
/// The program's start: brings up the UI root (MainUI, its areas and stacks, the message centre and
/// the main buttons), connects to the game server the settings name, and pumps the connection every frame.
/// </summary>
public class BootScript : MonoBehaviour
{
    /// <summary>
    /// Holds the module instances read in Awake; nothing else in this class reads them.
    /// </summary>
    private object[] _modules;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        GameObject root = (GameObject)Instantiate(Resources.Load("UI/UIRoot"));
        root.name = "UI Root";
        // Read ahead of ConnectServer below. WorldmapModule, for one, registers its server message
        // handlers in its constructor.
        _modules = new object[]
        {
            Module<CharacterManager>.Instance,
            Module<PackObjManager>.Instance,
            Module<Assets.GameLogic.GameModules.LotteryManager.LotteryManager>.Instance,
            Module<GetServerTimeManager>.Instance,
            Module<RelationshipManager>.Instance,
            Module<Assets.GameLogic.GameModules.BuddyModule.BuddyManager>.Instance,
            Module<Assets.GameLogic.GameModules.DestinyModule.DestinyManager>.Instance,
            Module<Assets.GameLogic.GameModules.MiracleModule.MiracleMgr>.Instance,
            Module<Assets.GameLogic.GameModules.QuestModule.QuestModule>.Instance,
            Module<Assets.GameLogic.GameModules.OperaModule.OperaModule>.Instance,
            Module<Assets.GameLogic.GameModules.Worldmap.WorldmapModule>.Instance,
            Module<Assets.GameLogic.GameModules.TattooModule.TattooModule>.Instance,
            Module<Assets.GameLogic.GameModules.DungeonModule.DungeonModule>.Instance,
            Module<Assets.GameLogic.GameModules.ArmyGroupModule.ArmyGroupManager>.Instance,
        };
        // The current account and server must already be chosen, since their names are read here.
        TalkingDataFacade.Inst.Init(Module<GameOnlineManager>.Instance.AccountManager.CurrentAccount.AccountName);
        TalkingDataFacade.Inst.SetServer(Module<GameOnlineManager>.Instance.ServerManager.CurrentServer.Name);
        Module<GameOnlineManager>.Instance.ConnectServer();
        Module<VIPManager>.Instance.InitialInfoData();
        // Removing before adding keeps a single subscription if Awake runs again, so
        // RefreshVipLevel runs once per change.
        Module<CharacterManager>.Instance.PlayerInfoChangeEvent -= Module<VIPManager>.Instance.RefreshVipLevel;
        Module<CharacterManager>.Instance.PlayerInfoChangeEvent += Module<VIPManager>.Instance.RefreshVipLevel;
    }

    void Update()
    {
        // Network traffic is pumped before the message module each frame.
        Module<GameOnlineManager>.Instance.Update();
        Module<MessageModule>.Instance.Update();
    }

    public static void OpenAndroidNotification(bool open)
    {
        // The using block disposes the Java class handle after the call.
        using (var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            player.CallStatic("setNotificationEnabled", open);
        }
    }
}
