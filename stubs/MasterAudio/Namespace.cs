// Stand-in for DarkTonic MasterAudio: the game imports the namespace and uses none of its members.
namespace DarkTonic.MasterAudio { internal static class NamespaceMarker { } }
