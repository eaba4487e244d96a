// The game's own namespaces that some files name in using lines while nothing in this build
// declares a type in them yet.
namespace Assets.Core.Log
{
}

namespace Dao
{
}

namespace Assets.GameLogic.GameModules.NetModule
{
}

namespace Assets.Core.Debugger
{
}

namespace Assets.Core.Module
{
}

namespace Assets.Core.Net
{
}

namespace Assets.GameLogic.GameData
{
}

namespace Assets.GameLogic.GameModules.TicDownModule
{
}

namespace Assets.GameLogic.GameModules.EquipModule.View
{
}

namespace Assets.GameLogic.GameModules.TaskModule
{
}

namespace Assets.GameLogic.GameModules.GuildModule
{
}

namespace Assets.GameLogic.Script.CMap.AreaEventRuntime
{
}

namespace Assets.GameLogic.GameModules.ToggleModule
{
}

namespace Assets.GameLogic.GameModules.ExchangeModule
{
}

namespace Assets.GameLogic.GameModules.DialogModule
{
}

namespace Assets.GameLogic.GameModules.MenuTip
{
}

namespace Assets.GameLogic.GameModules.Rank
{
}

namespace CProto.Enum
{
}

namespace Assets.CustomLib.Component
{
}

namespace Assets.CustomLib.UI
{
}

namespace Assets.CustomLib.Module
{
}

namespace Assets.GameLogic.GameModules.MailModule
{
}

namespace Assets.GameLogic.GameModules.TownManager
{
}

namespace Assets.GameLogic.Tools
{
}

namespace Assets.GameLogic.GameModules.AnimationModle.LogicNode
{
}

namespace Assets.GameLogic.GameModules.StageModules
{
}

namespace Assets.GameLogic.GameModules.CombatModule.Controller
{
}

namespace Assets.GameLogic.GameModules.CombatModule.Model
{
}

namespace Assets.GameLogic.GameModules.Drop
{
}

namespace Assets.GameLogic.GameModules.HangUpModule
{
}

namespace Assets.GameLogic.GameModules.WorkShop
{
}

namespace Assets.Core.Utils
{
}

namespace Assets.Core.Data
{
}

namespace Assets.Core.Data.DataModel
{
}

namespace Assets.Core.Concurrent
{
}

namespace Assets.Core.SceneLoader
{
}

namespace Assets.Core.UIManager
{
}

namespace Assets.Core.Res
{
}

namespace Assets.GameLogic.GameModules.MessageCenter
{
}

namespace Assets.Core.Address
{
}

namespace Assets.Core.Audio
{
}

namespace Assets.Core.BridaLiaFSM
{
}

namespace Assets.Core.Invoke
{
}

namespace Assets.Core.ResourcesModule
{
}

namespace Assets.CustomLib.UI.BagModule
{
}

namespace Assets.CustomLib.UI.ChatModule
{
}

namespace Assets.GameLogic.Enemies
{
}

namespace Assets.GameLogic.GameModules.BroadCastModule
{
}

namespace Assets.GameLogic.GameModules.CopyMapModule.CopyMapModule
{
}

namespace Assets.GameLogic.GameModules.GameObjModule
{
}

namespace Assets.GameLogic.GameModules.GameSoundsModule
{
}

namespace Assets.GameLogic.GameModules.GroupModule
{
}

namespace Assets.GameLogic.GameModules.MovieModule
{
}

namespace Assets.GameLogic.GameModules.NoticeModule
{
}

namespace Assets.GameLogic.GameModules.Social
{
}

namespace Assets.GameLogic.GameModules.TriggerModule
{
}

namespace Assets.GameLogic.Modules.CityScene
{
}

namespace Assets.GameLogic.UI.NewbieModule
{
}

namespace Assets.GameLogic.UIComponent
{
}

namespace Assets.Scripts.Common.UI.Newbie
{
}

namespace Assets.Scripts.Common.Util
{
}

namespace Assets.GameLogic.Debuger
{
}

namespace Assets.GameLogic.TexturesMachine
{
}

namespace Assets.Core.AssetUtility
{
}

namespace Assets.Core.AssetUtility.AssetPath
{
}

namespace Assets.Core.AssetUtility.Configuration
{
}

namespace Assets.Core.AssetUtility.Sound
{
}

namespace Assets.GameLogic.Proxy.Impl
{
}

namespace Assets.GameLogic.GameModules.BattleModule
{
}

namespace Assets.GameLogic.GameModules.MessageTipModule
{
}

namespace Assets.GameLogic.GameModules.FBPVP
{
}

namespace ProtoType
{
}

namespace gprotocol
{
}

namespace Resource_Updater
{
}

namespace Assets.GameLogic.GameModules.SceneManage
{
}

namespace Assets.Core.SDK
{
}

namespace Assets.GameLogic.GameModules.BarrackCampModule
{
}

namespace Assets.GameLogic.GameModules.TattooModule.DataModel
{
}

namespace Assets.GameLogic.GameModules.VipModule
{
}

namespace Assets.GameLogic.GameModules.Charactor
{
}

namespace Assets.GameLogic.GameModules.CopySenceModule
{
}

namespace Assets.GameLogic.GameModules.DrCenter
{
}

namespace Assets.GameLogic.GameModules.GameProgressModule
{
}

namespace Assets.GameLogic.GameModules.Guide
{
}

namespace Assets.GameLogic.GameModules.InstanceModule
{
}

namespace Assets.GameLogic.GameModules.Inventory
{
}

namespace Assets.GameLogic.GameModules.PropsModule
{
}

namespace Assets.GameLogic.GameModules.SoundModule
{
}
