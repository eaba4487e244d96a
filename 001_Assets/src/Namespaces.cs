// The game's own namespaces that some files name in using lines while nothing in this build
// declares a type in them yet.
namespace Assets.Core.Log
{
}

namespace Assets.GameLogic.GameStates
{
}

namespace Assets.GameLogic.GameModules.ServerTime
{
}

namespace Assets.GameLogic.GameModules.Account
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

namespace Assets.Core.Module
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
