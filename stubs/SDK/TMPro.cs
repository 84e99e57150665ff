// Stand-in for TextMesh Pro (namespace TMPro): only a `using` line names it, so the namespace holds one internal marker type
// (a namespace with no type does not exist for a referencing assembly).
namespace TMPro
{
    internal static class NamespaceMarker { }
}
