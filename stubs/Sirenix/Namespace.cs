// Stand-in for Sirenix.Serialization (Odin): the game imports the namespace and uses none of its members.
namespace Sirenix.Serialization { internal static class NamespaceMarker { } }
