// Namespaces of outside code (the Facebook SDK, a version plug-in, Google's protocol buffers) that the
// game names in using lines while calling none of their types. Compiled into the game's assembly: a
// namespace that holds no type is not seen from another assembly.
namespace Facebook
{
}

namespace VersionAll
{
}

namespace Google.ProtocolBuffers
{
}

namespace NGUI_ScrollingList
{
}
