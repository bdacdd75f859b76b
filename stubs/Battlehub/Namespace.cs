// Stand-in for Battlehub.UIControls: the game imports the namespace and uses none of its members.
namespace Battlehub.UIControls { internal static class NamespaceMarker { } }
