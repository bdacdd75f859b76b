// Stand-in for Coffee.UIExtensions: the game imports the namespace and uses none of its members.
namespace Coffee.UIExtensions { internal static class NamespaceMarker { } }
