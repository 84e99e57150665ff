// Stand-in for the nend SDK (namespaces NendUnityPlugin, .AD, .Common, .Platform): only `using`
// lines name them, so each namespace holds one internal marker type
// (a namespace with no type does not exist for a referencing assembly).
namespace NendUnityPlugin.AD
{
    internal static class NamespaceMarker { }
}

namespace NendUnityPlugin.Common
{
    internal static class NamespaceMarker { }
}

namespace NendUnityPlugin.Platform
{
    internal static class NamespaceMarker { }
}
