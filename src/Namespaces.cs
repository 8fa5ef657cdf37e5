// Namespaces that src names only in using directives and takes nothing from; they are declared
// here once so that those directives resolve. The project's SimpleJSON (stubs/Plugins) was visible
// without a using directive, so every file imports it.
global using SimpleJSON;

namespace DynamicMeshCombine
{
}

namespace GameMain
{
}

namespace SocketClientDll
{
}

namespace LuaFramework
{
}

namespace Game.Msg
{
}

namespace Prime31
{
}
