// Stand-in for Fabric Crashlytics: records the user it is given.
namespace Fabric.Crashlytics
{
    public static class Crashlytics
    {
        public static string UserIdentifier { get; private set; }
        public static string UserName { get; private set; }
        public static void SetUserIdentifier(string identifier) => UserIdentifier = identifier;
        public static void SetUserName(string name) => UserName = name;
    }
}
