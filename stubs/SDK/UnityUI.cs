// Stand-in for Unity UI (namespace UnityEngine.UI): only `using` lines name it, so the namespace holds one internal marker type
// (a namespace with no type does not exist for a referencing assembly).
namespace UnityEngine.UI
{
    internal static class NamespaceMarker { }
}
