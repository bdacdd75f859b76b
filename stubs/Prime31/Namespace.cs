// Stand-in for Prime31: the game imports the namespace and uses none of its members.
namespace Prime31 { internal static class NamespaceMarker { } }
