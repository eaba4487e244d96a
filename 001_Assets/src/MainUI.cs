using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Opens, stacks and closes the UI blocks by name. A block with no asset is built from the view
/// components listed for its name, with its buttons wired to their view functions.
/// </summary>
public class MainUI : MonoBehaviour
{
    public enum UIAreas
    {
        Default
    }

    public delegate void PopedUI(bool poped);

    public delegate void MiniCloseUI();

    public static MainUI Instance;

    public event PopedUI PopedUIEvent;
    public event MiniCloseUI MiniCloseUIEvent;

    public GameObject revert;

    private static readonly Dictionary<string, Type[]> _blockViews = new Dictionary<string, Type[]>
    {
        { "VIPShow", new[] { typeof(VIPShowView) } },
        { "Recharge", new[] { typeof(RechargeView) } },
        { "CharactorDetail", new[] { typeof(CharactorDetail) } },
        { "StageUI", new[] { typeof(StageUI) } },
        { "OperaUI", new[] { typeof(OperaUI) } },
        { "BlackUI", new[] { typeof(BlackUI) } },
        { "EliteDungeonUI", new[] { typeof(EliteDungeonView) } },
        { "WorldMap", new[] { typeof(WorldMapView) } },
        { "RecommendBossUI", new[] { typeof(RecommendBossUIView) } },
        { "PracticeUI", new[] { typeof(Practice) } },
        { "CharactorValueUI", new[] { typeof(CharactorValueUIView) } },
        { "EquipForge", new[] { typeof(EquipForge) } },
        { "ItemBagUI", new[] { typeof(CharactorView), typeof(ItemBagView) } },
        { "GiftCode", new[] { typeof(GiftCode) } },
        { "BulletinBoard", new[] { typeof(BulletinBoard) } },
        { "DailyGoalUI", new[] { typeof(DailyGoalUI) } },
        { "NewRewardUI", new[] { typeof(NewRewardUI) } },
        { "LogInRewardUI", new[] { typeof(LogInRewardView) } },
        { "SignIn", new[] { typeof(SignInView) } },
        { "RegPhone", new[] { typeof(RegPhone) } },
        { "Bulletin", new[] { typeof(BulletinView), typeof(Placard), typeof(ShowServerTime) } },
        { "Setting", new[] { typeof(GameSettingView) } },
        { "TransitionActivityBoardUI", new[] { typeof(ActivityBoardUIView), typeof(ActivityBoardTextUIView) } },
        { "PVPImperialAGBattleUI", new[] { typeof(PVPImperialAGBattleUIView), typeof(UIBlock) } },
        { "Activity", new[] { typeof(ActivityView) } },
        { "ActivityDelayedReward", new[] { typeof(DelayedRewardView) } },
        { "PVPWorldBossUI", new[] { typeof(PVPWorldBossUIView), typeof(UIBlock) } },
        { "PVPLordBossUI", new[] { typeof(PVPLordBossUIView), typeof(UIBlock) } },
        { "PVPImperialRankUI", new[] { typeof(PVPImperialRankUIView) } },
        { "BabelUI", new[] { typeof(BabelUIView) } },
        { "EveningUI", new[] { typeof(EveningUIView) } },
        { "BabelRankUI", new[] { typeof(BabelRankUIView) } },
        { "Tavern", new[] { typeof(TavernView) } },
        { "BiddingUI", new[] { typeof(BiddingView) } },
        { "AGShopUI", new[] { typeof(AGShopView) } },
        { "ArmyGroupUI", new[] { typeof(ArmyGroupUIView) } },
        { "AGManorUI", new[] { typeof(AGManorUIView) } },
        { "ArmyGroupBag", new[] { typeof(ArmyGroupBagView) } },
        { "Tactics", new[] { typeof(TacticsView) } },
        { "RelationshipUI", new[] { typeof(RelationshipUI) } },
        { "PlayersNearby", new[] { typeof(PlayersNearby) } },
        { "TrumpetUI", new[] { typeof(TrumpetUI) } },
        { "ChatView", new[] { typeof(ChatView) } },
        { "InvitationUI", new[] { typeof(InvitationUIView) } },
        { "FormationUI", new[] { typeof(BuddyTeamView), typeof(FormationView) } },
        { "Destiny", new[] { typeof(DestinyUIView) } },
        { "DestinyShop", new[] { typeof(DestinyShopUIView) } },
        { "WingUpgrade", new[] { typeof(WingUpgradeView) } },
        { "TattooBag", new[] { typeof(TattooBagView) } },
        { "SoulCatch", new[] { typeof(SoulCatchView) } },
        { "QUAinshowUI", new[] { typeof(QUAinshowUI) } },
        { "LotteryUI_Main", new[] { typeof(LotteryUI_Main) } },
        { "LotteryUI_Content", new[] { typeof(LotteryUI_Content) } },
        { "CountDownUI", new[] { typeof(CountDownView) } },
        { "MultiplayerUIScene", new[] { typeof(MultiplayerUI) } },
    };

    // "Path:Types" adds the components to the child at Path; "Path=Types" turns the child at Path,
    // the row prefab a list copies, into a prefab of its own that carries them; "Path#N" fills the
    // array or list field named by Path's last part with N blank children; "Path>" moves the child at Path
    // to the block's root; "Path+" adds a blank child at Path; "Path#N=Type" fills a GameObject array
    // with N prefabs carrying Type; "Path!Types" is "Path=Types" with the new child left in place;
    // "Path.Member=Value" sets a field or property of the child's components ("x y z w" for a Vector4,
    // "@Other" for the object at path Other, "@" for the root, "" for none). An array the code sizes
    // keeps its size under "Path#N", its slots after N left empty; "Path-" removes the child at Path.
    private static readonly Dictionary<string, string[]> _blockParts = new Dictionary<string, string[]>
    {
        { "MultiplayerUIScene", new[] { "CloneRoot!Multiplayer_ChoiseLevel", "itemRoot!MultiplayeritemUI" } },
        { "MultiplayeritemUI", new[] { "tGrid:UIGrid", "Template:UIGrid", "Template/0+", "Template/0/Frame+", "Template/0/Frame/Base+", "Template/0/Frame/Base:UISlicedSprite", "Template/0/Frame/Light+", "Template/0/Frame/Light:UISlicedSprite", "Template/0/Info+", "Template/0/Info/Name+", "Template/0/Info/Name:UILabel", "Template/0/Info/Rank+", "Template/0/Info/Rank:UILabel", "Template/0/Info/Badge+", "Template/0/Info/Badge:UISlicedSprite", "Template/1+", "Template/1/Frame+", "Template/1/Frame/Base+", "Template/1/Frame/Base:UISlicedSprite", "Template/1/Frame/Light+", "Template/1/Frame/Light:UISlicedSprite", "Template/1/Info+", "Template/1/Info/Name+", "Template/1/Info/Name:UILabel", "Template/1/Info/Rank+", "Template/1/Info/Rank:UILabel", "Template/1/Info/Badge+", "Template/1/Info/Badge:UISlicedSprite", "Template/2+", "Template/2/Frame+", "Template/2/Frame/Base+", "Template/2/Frame/Base:UISlicedSprite", "Template/2/Frame/Light+", "Template/2/Frame/Light:UISlicedSprite", "Template/2/Info+", "Template/2/Info/Name+", "Template/2/Info/Name:UILabel", "Template/2/Info/Rank+", "Template/2/Info/Rank:UILabel", "Template/2/Info/Badge+", "Template/2/Info/Badge:UISlicedSprite", "Template/3+", "Template/3/Frame+", "Template/3/Frame/Base+", "Template/3/Frame/Base:UISlicedSprite", "Template/3/Frame/Light+", "Template/3/Frame/Light:UISlicedSprite", "Template/3/Info+", "Template/3/Info/Name+", "Template/3/Info/Name:UILabel", "Template/3/Info/Rank+", "Template/3/Info/Rank:UILabel", "Template/3/Info/Badge+", "Template/3/Info/Badge:UISlicedSprite", "Template/4+", "Template/4/Frame+", "Template/4/Frame/Base+", "Template/4/Frame/Base:UISlicedSprite", "Template/4/Frame/Light+", "Template/4/Frame/Light:UISlicedSprite", "Template/4/Info+", "Template/4/Info/Name+", "Template/4/Info/Name:UILabel", "Template/4/Info/Rank+", "Template/4/Info/Rank:UILabel", "Template/4/Info/Badge+", "Template/4/Info/Badge:UISlicedSprite" } },
        { "Multiplayer_ChoiseLevel", new[] { "Name+", "Name:UILabel" } },
        { "VIPShow", new[] { "PanelGrid:UIGrid,UICenterOnChild", "MainInfoPanel=VipPanel" } },
        { "VipPanel", new[] { "BtnGift+", "BtnGift:UIDisableButton", ".DisableGift=@BtnGift", "BtnSalary+", "BtnSalary:UIDisableButton", ".DisableSalary=@BtnSalary" } },
        { "Recharge", new[] { "List/RechargeShopItem=RechargeShopItem", "List/TimeLabel>", "MolRoot/MolOpenBtn/Background+", "MolRoot/MolOpenBtn/Label+", "MolRoot/MolOpenBtn/Label:UILabel", "MolRoot.openMolBtn=@MolRoot/MolOpenBtn/Label", "MolRoot/mol_root!MolMessage", "MolRoot.MolChoise=@MolRoot/mol_root/MolChoise", "MolRoot.MolChoiseBack=@MolRoot/mol_root/ChoiseBack", "MolRoot.MolItemtype=@MolRoot/mol_root/MolItemtype" } },
        { "MolMessage", new[] { "CheckBack#1", "MolChoise+", "ChoiseBack+", "MolItemtype+", "MolItemtype:MolPayMessage" } },
        { "DailyGoalUI", new[] { "Pages/GoalItem=GoalItem", "ActivityLabels/L0+", "ActivityLabels/L0:UILabel", "CheckSprites/C0+", "CheckSprites/C0:UISprite", "ActivityLabels/L1+", "ActivityLabels/L1:UILabel", "CheckSprites/C1+", "CheckSprites/C1:UISprite", "ActivityLabels/L2+", "ActivityLabels/L2:UILabel", "CheckSprites/C2+", "CheckSprites/C2:UISprite", "ActivityLabels/L3+", "ActivityLabels/L3:UILabel", "CheckSprites/C3+", "CheckSprites/C3:UISprite" } },
        { "NewRewardUI", new[] { "Button:UILabel", "Table/CellObject=SimpleItemCell", "Table.MaxColumns=4", "Table.MaxRows=1" } },
        { "LogInRewardItem", new[] { "Objts#7", "Objts0:UISprite,UILabel", "Objts1:UISprite,UILabel", "Objts2:UISprite,UILabel", "Objts3:UISprite,UILabel", "Objts4:UISprite,UILabel", "Objts5:UISprite,UILabel", "Objts6:UISprite,UILabel" } },
        { "LogInRewardUI", new[] { "List/LogInRewardItem=LogInRewardItem" } },
        { "SignIn", new[] { "List:UIDraggablePanel", "List/UIClose>", "List/BtnClose>", "List/SignInItem=SignInItem,BoxCollider" } },
        { "Activity", new[] { "ActList:UIDraggablePanel", "ActList/ActItemObj=ActItem" } },
        { "BulletinBoard", new[] { "ResetCountLabel:UILabel", "ResetBtn:UIDisableButton", "QuestList+", "QuestList:RandomQuestList", "QuestList/questItem+", "QuestList/questItem=RandomQuest" } },
        { "RandomQuest", new[] { "QuestItem+", "QuestItem/Label+", "QuestItem/Label:UILabel", "QuestItem/Background+", "QuestItem/Background:UISlicedSprite", "QuestItem/star1+", "QuestItem/star2+", "QuestItem/star3+", "QuestItem/star4+", "QuestItem/star5+", "QuestItem/awardIcon1+", "QuestItem/awardIcon1:UISprite", "QuestItem/awardIcon2+", "QuestItem/awardIcon2:UISprite", "QuestItem/awardLabel1+", "QuestItem/awardLabel1:UILabel", "QuestItem/awardLabel2+", "QuestItem/awardLabel2:UILabel", "Button+", "Button:UIDisableButton,UIButtonMessage" } },
        { "StageUI", new[] { "Scene+", "Scene:TweenPosition", "Scene/Background+", "Scene/Background:MeshRenderer", "LeftObject+", "LeftObject:TweenPosition,TweenColor,TweenScale", "RightObject+", "RightObject:TweenColor,TweenScale", "Button+", "Button/Label+", "Button/Label:UILabel", "Button/Background+", "Dialogue+", "Dialogue:UILabel", "LeftName:UILabel" } },
        { "OperaUI", new[] { "leftLabel+", "leftLabel:UILabel", "rightLabel+", "rightLabel:UILabel", "Button+", "Button/Label+", "Button/Label:UILabel", "Button/Background+" } },
        { "BlackUI", new[] { "info:UILabel", "Stage+", "Stage/Plane+", "Stage/Plane:MeshRenderer", "Sprite+", "Sprite:UISprite", "textTip+", "textTip:UILabel" } },
        { "ActivityDelayedReward", new[] { "Tips#3", "DelayedRewardList:UIDraggablePanel", "DelayedRewardList/ActItemObj=DelayedRewardActivityItem" } },
        { "DelayedRewardActivityItem", new[] { "Rewards#5" } },
        { "TransitionActivityBoardUI", new[] { "ActivityBoardList/ActivityBoardItem=ActivityBoardItem", "ContentList/ContentItem=UILabel", "ContentList/RewardCell=ContentCell" } },
        { "PVPImperialAGBattleUI", new[] { "rankList#5", "BuffCtl/PVPBuff=PVPBuff", ".Stack=None" } },
        { "PVPWorldBossUI", new[] { ".Stack=None" } },
        { "PVPLordBossUI", new[] { ".Stack=None" } },
        { "PVPImperialRankUI", new[] { "Top5#5" } },
        { "FormationUI", new[] { "TeamTable/CellObject=TeamBuddyCell", "TeamTable.MaxColumns=4", "TeamTable.MaxRows=1" } },
        { "Tactics", new[] { "StarManager/Prefabs#12=StarMap", "StarManager/CurrentStarMap=StarMap" } },
        { "StarMap", new[] { "Nodes0:BoxCollider", "Nodes1:BoxCollider", "Nodes2:BoxCollider", "Nodes3:BoxCollider", "Nodes4:BoxCollider", "Nodes5:BoxCollider", "Nodes6:BoxCollider", "Nodes7:BoxCollider", "Nodes8:BoxCollider", "Nodes9:BoxCollider" } },
        { "Destiny", new[] { "stone_vales#5", "bgstone#5", "HightLight#5", "Clone=DestinyUICell", "CharactorDetailObj=CharactorDetail", "Mosaic!DestinyUIMosaic" } },
        { "DestinyShop", new[] { "Clone=DestinyShopUICell" } },
        { "WingUpgrade", new[] { "curChar/Ground+", "curChar:Camera,UITexture", "nextChar/Ground+", "nextChar:Camera,UITexture" } },
        { "TattooBag", new[] { "BagTable/CellObject=TattooBagCell", "BagTable.MaxColumns=3", "BagTable.MaxRows=2", "WearTable/cells#2" } },
        { "DestinyUIMosaic", new[] { "0+", "0/Icon+", "0/Icon:UISprite", ".uisprite_0=@0/Icon", "1+", "1/Icon+", "1/Icon:UISprite", ".uisprite_1=@1/Icon", "2+", "2/Icon+", "2/Icon:UISprite", ".uisprite_2=@2/Icon" } },
        { "BabelUI", new[] { "FloorList/PanelGrid:UIGrid,UICenterOnChild", "FloorList/MainInfoPanel=BabelFloorPanel", "FloorList/PageController.PageContainer=@FloorList/PanelGrid" } },
        { "Tavern", new[] { "TokenFly:UISprite", "TokenFly.eventReceiver=@", "TokenFly.callWhenFinished=OnFlyOver", "Cards/Card0+", "Cards/Card0!TarotCard,BoxCollider", "Cards/Card0.Index=0", "Cards/Card1+", "Cards/Card1!TarotCard,BoxCollider", "Cards/Card1.Index=1", "Cards/Card2+", "Cards/Card2!TarotCard,BoxCollider", "Cards/Card2.Index=2", "Cards/Card3+", "Cards/Card3!TarotCard,BoxCollider", "Cards/Card3.Index=3", "Cards/Card4+", "Cards/Card4!TarotCard,BoxCollider", "Cards/Card4.Index=4" } },
        { "BabelRankUI", new[] { "List:UIPanel,SpringPanel", "List.uipanel=@List", "List.sp_panel=@List", "List/uipanel>", "List/sp_panel>", "List/BabelRankTheme=BabelRankTheme" } },
        { "TarotCard", new[] { "TweenScale.eventReceiver=@", "TweenScale.callWhenFinished=OnTweenScaleOver", "TweenPosition.eventReceiver=@", "TweenPosition.callWhenFinished=OnTweenPosOver" } },
        { "QUAinshowUI", new[] { "Poster_lab#5", "ArenaCD+", "ArenaCD!ArenaCD" } },
        { "LotteryUI_Main", new[] { "BtnPlace_Hero/title1+", "BtnPlace_Dragon/title2+", "BtnPlace_God/title3+" } },
        { "LotteryUI_Content", new[] { "targetCycler.notifyTarget=@", "targetCycler.onStopMessage=LotteryStopedListener" } },
        { "SoulCatch", new[] { "soulContainerView:CellTable", "soulContainerView/Soul0+", "soulContainerView/Soul0!SoulCell", "soulContainerView/Soul1+", "soulContainerView/Soul1!SoulCell", "soulContainerView/Soul2+", "soulContainerView/Soul2!SoulCell", "soulContainerView/Soul3+", "soulContainerView/Soul3!SoulCell", "soulContainerView/Soul4+", "soulContainerView/Soul4!SoulCell", "soulContainerView/Soul5+", "soulContainerView/Soul5!SoulCell", "soulContainerView/Soul6+", "soulContainerView/Soul6!SoulCell", "soulContainerView/Soul7+", "soulContainerView/Soul7!SoulCell", "soulContainerView/Soul8+", "soulContainerView/Soul8!SoulCell", "soulContainerView/Soul9+", "soulContainerView/Soul9!SoulCell", "soulContainerView/Soul10+", "soulContainerView/Soul10!SoulCell", "soulContainerView/Soul11+", "soulContainerView/Soul11!SoulCell", "ForceSlot+", "ForceSlot!SoulForceDropSlot,BoxCollider", "catchAllFunc/Label+", "catchAllFunc/Label:UILabel" } },
        { "ArmyGroupUI", new[] { "addArmy:BoxCollider,UIImageButton", "addArmy/Sprite+", "addArmy/Sprite:UISprite", "ManagerList/occupy:UILocalize", "ManagerList/occupy>", "ManagerList/AGManagerItem=AGManagerItem" } },
        { "BiddingUI", new[] { "List/BiddingItem=BiddingItem" } },
        { "AGShopUI", new[] { "ShopBtn/Sprite+", "ShopBtn/Sprite:UISprite", "RepurchaseBtn/Sprite+", "RepurchaseBtn/Sprite:UISprite", "List:UIDraggablePanel", "List/AGShopItem=ShopItem", "List/ShopItem=ShopItem" } },
        { "RelationshipUI", new[] { "list:UIDraggablePanel", "list/RelationshipItem=RelationshipItem" } },
        { "PlayersNearby", new[] { "list:UIDraggablePanel", "list/PlayersNearbyItem=PlayersNearbyItem" } },
        { "WorldMap", new[] { "_currentSelectedMapTile-", "MapTiles#3", "MapTiles0:MeshRenderer", "MapTiles0.managerTarget=@", "MapTiles1:MeshRenderer", "MapTiles1.mapID=20004", "MapTiles1.managerTarget=@", "MapTiles2:MeshRenderer", "MapTiles2.mapID=20010", "MapTiles2.managerTarget=@", "OldObjt#30", "NewObjt#12", "blackHole:EliteCopyTile", "tipsUp:WorldMapTips,BoxCollider", "tipsUp/nameLabel+", "tipsUp/nameLabel:UILabel", "tipsUp/describeLabel+", "tipsUp/describeLabel:UILabel", "tipsUp.nameLabel=@tipsUp/nameLabel", "tipsUp.describeLabel=@tipsUp/describeLabel", "tipsUp.worldMapView=@", "tipsDown:WorldMapTips,BoxCollider", "tipsDown/nameLabel+", "tipsDown/nameLabel:UILabel", "tipsDown/describeLabel+", "tipsDown/describeLabel:UILabel", "tipsDown.nameLabel=@tipsDown/nameLabel", "tipsDown.describeLabel=@tipsDown/describeLabel", "tipsDown.worldMapView=@", "AutoDoAll!AutoBattle", "AirShipMap:TweenPosition", "AirShipMap.eventReceiver=@", "AirShipMap.callWhenFinished=RefreshAirShipState", "AirShipMap:TweenScale,Animation", "AirShipMapOld:TweenPosition", "AirShipMapOld.eventReceiver=@", "AirShipMapOld.callWhenFinished=RefreshAirShipState", "AirShipMapOld:TweenScale,Animation", "CameraTW.eventReceiver=@", "CameraTW.callWhenFinished=RefreshAnimation" } },
        { "PracticeUI", new[] { "Dan1+", "Dan1!ModeCell", "Dan1.managerTarget=@", "Normal+", "Normal!ModeCell", "Normal.practiceMode=Normal", "Normal.managerTarget=@", "Dan2+", "Dan2!ModeCell", "Dan2.practiceMode=Dan2", "Dan2.managerTarget=@", "Dream+", "Dream!ModeCell", "Dream.practiceMode=Dream", "Dream.managerTarget=@" } },
        { "Setting", new[] { "chech_vip/eventReceiver:UILabel", "chech_vip.radioButtonRoot=", "chech_vip.eventReceiver=@", "chech_vip.functionName=onCheckVIP", "videoSlider.eventReceiver=@", "videoSlider.functionName=VideoQualitySetting", "lable_btnWechat:UILocalize" } },
        { "Bulletin", new[] { "_bulletinList:UIPanel", "_bulletinList.clipRange=0 0 400 400", "_bulletinList/BulletinItem=BulletinItem,BoxCollider", "btn/Background+", "btn/Button+", "btn/Button:BoxCollider", "bg:TweenPosition", "btnArrow:TweenPosition" } },
    };

    // "path:Function"; with a path "child/button" the button calls the function on that child's components,
    // or on the nearest parent whose components have it (a row slot calling its list's view).
    private static readonly Dictionary<string, string[]> _blockButtons = new Dictionary<string, string[]>
    {
        { "MultiplayerUIScene", new[] { "CloneRoot:SendRoomList" } },
        { "MultiplayeritemUI", new[] { "BtnCreate:SendMessageCreateRoom", "BtnQuickJoin:SendMessageSpeadAddRoom", "BtnLeave:SendLeaveRoom", "BtnStart:SendStartGame", "Template/0:SendMessageAddRoom", "Template/1:SendMessageAddRoom", "Template/2:SendMessageAddRoom", "Template/3:SendMessageAddRoom", "Template/4:SendMessageAddRoom" } },
        { "VipPanel", new[] { "BtnGift:GetGift", "BtnSalary:GetSalary" } },
        { "RechargeShopItem", new[] { "BtnBuy:BuyProduct" } },
        { "Recharge", new[] { "MolRoot/MolOpenBtn:molOpen", "MolRoot/mol_root/MolChoise/BtnPin:Change", "MolRoot/mol_root/MolChoise/BtnWallet:Change", "MolRoot/mol_root/ChoiseBack/BtnBack:Change" } },
        { "MolMessage", new[] { "MolChoise/BtnPin:MolPoint", "MolChoise/BtnWallet:MolW", "MolItemtype/BtnPay:SendProduct" } },
        { "GiftCode", new[] { "BtnSubmit:OnSubmitCode" } },
        { "WorldMap", new[] { "EnterBtn:OnEnterMap", "MsgBtnClose:CloseWorldMap", "NewBtn:OpenNewmap", "OldBtn:OpenOldmap", "AutoDoAllUpBtn:OnAutoDoAll", "AutoDoAllDownBtn:OnAutoDoAll" } },
        { "DailyGoalUI", new[] { "BtnClose:CloseUI" } },
        { "NewRewardUI", new[] { "Button:OnGetClick", "BtnClose:CloseUI" } },
        { "LogInRewardItem", new[] { "Button:SendGetRequest" } },
        { "SignIn", new[] { "BtnClose:CloseUI" } },
        { "BulletinBoard", new[] { "ResetBtn:OnReset" } },
        { "StageUI", new[] { "Button:doNextInstruction" } },
        { "OperaUI", new[] { "Button:doNextInstruction" } },
        { "BlackUI", new[] { "Button:doNextInstruction" } },
        { "RecommendBossUI", new[] { "WarpBtn:Warp", "CloseBtn:CloseUI", "PracticeBtn:OpenPractice", "TattooBtn:OpenTattoo", "FormationBtn:OpenFormation", "TacticeBtn:OpenTactice", "ForgeBtn:OpenForge" } },
        { "Activity", new[] { "DelayedRewardBtn:OnDelayedRewardClick" } },
        { "ActivityDelayedReward", new[] { "FreeBtn:OnFreeClick" } },
        { "DelayedRewardActivityItem", new[] { "PerfectBtn:OnPerfectClick" } },
        { "PVPLordBossUI", new[] { "SeekHelpBtn:OnSeekHelp" } },
        { "RegPhone", new[] { "PhoneBtn:OnSubmitPhone", "CodeBtn:OnSubmitCode" } },
        { "Bulletin", new[] { "btn:OpenBg", "right:onRight" } },
        { "BabelUI", new[] { "BtnFight:OnFight", "BtnRank:OnRank", "BtnClose:OnClose" } },
        { "EveningUI", new[] { "BtnFight:OnFight", "BtnAutoWar:OnAutoWar", "BtnReset:OnReset", "BtnRevive:OnRevive", "BtnRank:OnRank", "BtnClose:OnClose" } },
        { "BabelRankUI", new[] { "BtnClose:Togoggle" } },
        { "Tavern", new[] { "BtnFree:PlayType1", "BtnMaster:PlayType2", "BtnPriest:PlayType3", "ReturnBtn:OnReturnClick" } },
        { "BiddingUI", new[] { "CheckBg1:SwitchState1", "CheckBg2:SwitchState2" } },
        { "AGShopUI", new[] { "ShopBtn:SwitchShop", "RepurchaseBtn:SwitchRepurchase" } },
        { "ArmyGroupUI", new[] { "DisableCancleBtn:CancelAG", "DisableApplyBtn:OpenApplyInfo", "BtnBag:OpenAGBag" } },
        { "RelationshipUI", new[] { "BtnFriends:OnFriends", "BtnEnemies:OnEnemies", "BtnBlacklist:OnBlacklist", "BtnRecent:OnRecentContacts", "BtnAdd:OnAddFriend", "box/BtnOK:OnBtnOKClick", "box/BtnCancel:OnBtnCancelClick" } },
        { "TrumpetUI", new[] { "BtnSubmit:OnSubmit", "BtnClose:OnClose" } },
        { "InvitationUI", new[] { "BtnAccept:OnAccept", "BtnDeny:OnDeny", "BtnIgnore:OnIgnore" } },
        { "Destiny", new[] { "Slot0:OpenInster", "Slot1:OpenInster", "Slot2:OpenInster", "Slot3:OpenInster", "Slot4:OpenInster" } },
        { "DestinyShop", new[] { "BtnBuy:OnBuyItem" } },
        { "WingUpgrade", new[] { "BtnUpgrade:OnUpgrade", "BtnConUpgrade:OnConUpgrade" } },
        { "QUAinshowUI", new[] { "BtnJoin:JoinWar", "MyLog:MyLog", "BtnClose:OnClose", "BtnRankClose:CloseRank" } },
        { "LotteryUI_Main", new[] { "BtnPlace_Hero:goToPlaceHero", "BtnPlace_Dragon:goToPlaceDragon", "BtnPlace_God:goToPlaceGod", "BtnPlace_GodCountry:goToPlaceGodCountry" } },
        { "LotteryUI_Content", new[] { "BtnOne:OnOneTime", "BtnBack:OnBack", "BtnClose:OnClose", "BtnContinue:OnContinue" } },
        { "DestinyUIMosaic", new[] { "0:clickStone", "1:clickStone", "2:clickStone", "BtnRemove:Remove" } },
        { "SoulCatch", new[] { "catchFunc:OnCatchSoul", "catchAllFunc:OnCatchSoulAll", "BtnCatchOneClick:OnCatchOneClick", "BtnHire:OnHireCatcher", "convertFunc:OnConvertSoul", "ToTattoo:OnOpenTattooBag" } },
        { "CountDownUI", new[] { "funcQuickRevive:OnQuickRevive" } },
    };

    public MainButtonController ButtonController
    {
        get { return MainButtonController.Instance; }
    }

    public static IEnumerable<string> BlockNames
    {
        get { return _blockViews.Keys; }
    }

    private Dictionary<UIAreas, Transform> _areas = new Dictionary<UIAreas, Transform>();
    private Dictionary<UIStack.StackName, UIStack> _stacks = new Dictionary<UIStack.StackName, UIStack>();
    private Dictionary<string, UIBlock> _blocks = new Dictionary<string, UIBlock>();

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

    public void RegisterUIArea(UIAreas area, Transform root)
    {
        _areas[area] = root;
    }

    public void RegisterUIStack(UIStack stack)
    {
        _stacks[stack.Name] = stack;
    }

    public UIStack GetStack(UIStack.StackName name)
    {
        UIStack stack;
        return _stacks.TryGetValue(name, out stack) ? stack : null;
    }

    public UIBlock GetUIBlock(string name)
    {
        UIBlock block;
        return _blocks.TryGetValue(name, out block) && block != null ? block : null;
    }

    public void ToggleUIBlock(string name)
    {
        UIBlock block = LoadUIBlock(name);
        if (block != null)
        {
            ShowUIBlock(block, !block.Opened);
        }
    }

    public void ShowUIBlock(string name, bool show = true)
    {
        UIBlock block = show ? LoadUIBlock(name) : GetUIBlock(name);
        if (block != null)
        {
            ShowUIBlock(block, show);
        }
    }

    public void ShowUIBlock(UIBlock ui, bool show)
    {
        if (ui.Opened == show)
        {
            return;
        }
        UIStack stack = GetStack(ui.Stack);
        if (show)
        {
            if (stack != null)
            {
                stack.PushUI(ui);
            }
            ui.Open();
        }
        else
        {
            ui.Close();
            if (stack != null)
            {
                stack.PopUI(ui);
            }
        }
        if (PopedUIEvent != null)
        {
            PopedUIEvent(!show);
        }
    }

    public bool IsMiniCloseUIEventNull()
    {
        return MiniCloseUIEvent == null;
    }

    public void showMainUIbyMaster()
    {
        if (PopedUIEvent != null)
        {
            PopedUIEvent(false);
        }
    }

    public void RevertActive()
    {
        revert.SetActive(true);
    }

    public void TriggerEvent()
    {
        if (MiniCloseUIEvent != null)
        {
            MiniCloseUIEvent();
        }
    }

    public void MiniMultiClose()
    {
        if (MiniCloseUIEvent != null)
        {
            MiniCloseUIEvent();
        }
    }

    private static void WireButtons(GameObject prefab, string name)
    {
        string[] buttons;
        if (_blockButtons.TryGetValue(name, out buttons))
        {
            foreach (string button in buttons)
            {
                string[] pathAndFunction = button.Split(':');
                int slash = pathAndFunction[0].LastIndexOf('/');
                GameObject owner = Part(prefab, slash < 0 ? "" : pathAndFunction[0].Substring(0, slash)).gameObject;
                Transform child = prefab.transform.Find(pathAndFunction[0]);
                if (child == null)
                {
                    child = NGUITools.AddChild(owner).transform;
                    child.name = pathAndFunction[0].Substring(slash + 1);
                }
                while (owner != prefab && !Array.Exists(owner.GetComponents<MonoBehaviour>(), c => c.GetType().GetMember(pathAndFunction[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Length > 0))
                {
                    owner = owner.transform.parent.gameObject;
                }
                UIButtonMessage message = child.gameObject.AddComponent<UIButtonMessage>();
                message.target = owner;
                message.functionName = pathAndFunction[1];
            }
        }
    }

    private static void BuildParts(GameObject prefab, string name)
    {
        string[] parts;
        if (!_blockParts.TryGetValue(name, out parts))
        {
            return;
        }
        foreach (string part in parts)
        {
            if (part.IndexOf('#') >= 0)
            {
                string[] countAndType = part.Split('#')[1].Split('=');
                FillArray(prefab, part.Split('#')[0], int.Parse(countAndType[0]), countAndType.Length > 1 ? countAndType[1] : null);
                continue;
            }
            if (part.EndsWith("+"))
            {
                string path = part.TrimEnd('+');
                int slash = path.LastIndexOf('/');
                GameObject holder = Part(prefab, slash < 0 ? "" : path.Substring(0, slash)).gameObject;
                NGUITools.AddChild(holder).name = path.Substring(slash + 1);
                continue;
            }
            if (part.EndsWith(">"))
            {
                prefab.transform.Find(part.TrimEnd('>')).parent = prefab.transform;
                continue;
            }
            if (part.EndsWith("-"))
            {
                DestroyImmediate(prefab.transform.Find(part.TrimEnd('-')).gameObject);
                continue;
            }
            if (part.IndexOf('.') >= 0)
            {
                SetField(prefab, part.Substring(0, part.IndexOf('.')), part.Substring(part.IndexOf('.') + 1).Split('='));
                continue;
            }
            string[] pathAndTypes = part.Split(':', '=', '!');
            Type[] types = Array.ConvertAll(pathAndTypes[1].Split(','), t => Type.GetType(t) ?? typeof(UIWidget).Assembly.GetType(t) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + t));
            Transform child = prefab.transform.Find(pathAndTypes[0]);
            if (part.IndexOf('=') < 0 && part.IndexOf('!') < 0)
            {
                foreach (Type type in types)
                {
                    child.gameObject.AddComponent(type);
                }
                continue;
            }
            GameObject row = PlaceholderPrefab.Build(child.name, types);
            BuildParts(row, types[0].Name);
            WireButtons(row, types[0].Name);
            foreach (MonoBehaviour holder in child.parent.GetComponents<MonoBehaviour>())
            {
                FieldInfo field = holder.GetType().GetField(child.name);
                if (field != null && (field.FieldType == typeof(GameObject) || field.FieldType == typeof(Transform)))
                {
                    field.SetValue(holder, field.FieldType == typeof(Transform) ? (object)row.transform : row);
                }
            }
            if (part.IndexOf('!') >= 0)
            {
                row.transform.parent = child.parent;
            }
            DestroyImmediate(child.gameObject);
        }
    }

    private static void SetField(GameObject prefab, string path, string[] fieldAndValue)
    {
        Transform child = Part(prefab, path);
        foreach (Component component in child.GetComponents<Component>())
        {
            FieldInfo field = component.GetType().GetField(fieldAndValue[0]);
            PropertyInfo property = component.GetType().GetProperty(fieldAndValue[0]);
            Type type = field != null ? field.FieldType : property != null ? property.PropertyType : null;
            if (type == null)
            {
                continue;
            }
            object value = fieldAndValue[1].StartsWith("@") ? Reference(prefab, fieldAndValue[1].Substring(1), type) : fieldAndValue[1].Length == 0 && typeof(UnityEngine.Object).IsAssignableFrom(type) ? null : type.IsEnum ? Enum.Parse(type, fieldAndValue[1]) : type == typeof(Vector4) ? (object)ParseVector(fieldAndValue[1]) : Convert.ChangeType(fieldAndValue[1], type, System.Globalization.CultureInfo.InvariantCulture);
            if (field != null)
            {
                field.SetValue(component, value);
            }
            else
            {
                property.SetValue(component, value);
            }
        }
    }

    private static Transform Part(GameObject prefab, string path)
    {
        return path.Length == 0 ? prefab.transform : prefab.transform.Find(path);
    }

    private static object Reference(GameObject prefab, string path, Type type)
    {
        Transform target = Part(prefab, path);
        return type == typeof(GameObject) ? (object)target.gameObject : target.GetComponent(type);
    }

    private static Vector4 ParseVector(string text)
    {
        float[] v = Array.ConvertAll(text.Split(' '), t => float.Parse(t, System.Globalization.CultureInfo.InvariantCulture));
        return new Vector4(v[0], v[1], v[2], v[3]);
    }

    private static void FillArray(GameObject prefab, string path, int count, string rowType)
    {
        int slash = path.LastIndexOf('/');
        Transform holder = Part(prefab, slash < 0 ? "" : path.Substring(0, slash));
        string name = path.Substring(slash + 1);
        foreach (MonoBehaviour component in holder.GetComponents<MonoBehaviour>())
        {
            FieldInfo field = component.GetType().GetField(name);
            if (field != null && (field.FieldType.IsArray || field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type element = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType.GetGenericArguments()[0];
                Array old = field.GetValue(component) as Array ?? new object[0];
                foreach (object item in old)
                {
                    if ((item as Component) != null)
                    {
                        DestroyImmediate(((Component)item).gameObject);
                    }
                }
                Array array = Array.CreateInstance(element, Math.Max(count, old.Length));
                for (int i = 0; i < count; i++)
                {
                    if (rowType != null && element == typeof(GameObject))
                    {
                        GameObject row = PlaceholderPrefab.Build(name + i, Type.GetType(rowType));
                        BuildParts(row, rowType);
                        array.SetValue(row, i);
                        continue;
                    }
                    GameObject child = element == typeof(GameObject) ? new GameObject() : PlaceholderPrefab.Build(name + i, element);
                    child.name = name + i;
                    child.transform.parent = holder;
                    array.SetValue(element == typeof(GameObject) ? (object)child : child.GetComponent(element), i);
                }
                field.SetValue(component, field.FieldType.IsArray ? array : Activator.CreateInstance(field.FieldType, array));
            }
        }
    }

    public UIBlock LoadUIBlock(string name)
    {
        UIBlock block = GetUIBlock(name);
        if (block != null)
        {
            return block;
        }
        Type[] views;
        GameObject prefab = _blockViews.TryGetValue(name, out views) ? PlaceholderPrefab.Build(name, views) : Resources.Load("UI/" + name) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("MainUI: no UI block " + name);
            return null;
        }
        BuildParts(prefab, name);
        WireButtons(prefab, name);
        prefab.SetActive(false);
        GameObject go = (GameObject)Instantiate(prefab);
        go.name = name;
        block = go.GetComponent<UIBlock>() ?? go.AddComponent<UIBlock>();
        Transform area;
        if (_areas.TryGetValue(block.Area, out area))
        {
            go.transform.parent = area;
        }
        _blocks[name] = block;
        return block;
    }
}
