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
