// MainApplication imports this namespace; nothing else is in it.
namespace FenroRio.Droid.Global
{
    public static class NamespaceMarker { }
}
