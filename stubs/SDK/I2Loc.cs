// Stand-in for I2 Localization (namespace I2.Loc): only a `using` line names it, so the namespace holds one internal marker type
// (a namespace with no type does not exist for a referencing assembly).
namespace I2.Loc
{
    internal static class NamespaceMarker { }
}
