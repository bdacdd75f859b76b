// Stand-in for TreeSharp: the game imports the namespace and uses none of its members.
namespace TreeSharp { internal static class NamespaceMarker { } }
