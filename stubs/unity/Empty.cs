// Stand-in for namespaces the scripts import but take nothing from: tk2dRuntime (2D Toolkit, a
// third-party plug-in), the studio's shared libraries UDT, CS.IO and ProjectCommon, and the engine's
// UnityEngine.Events (not part of this project). Each only has to exist.
namespace tk2dRuntime
{
}

namespace UDT
{
}

namespace CS.IO
{
}

namespace ProjectCommon
{
}

namespace UnityEngine.Events
{
}
