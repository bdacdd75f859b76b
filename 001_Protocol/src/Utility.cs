/*
 * Names the running platform by OS checks in order, falling back to "Linux" when none match.
 */
using System;

public static class Utility
{
    public static string GetPlatformName()
    {
        if (OperatingSystem.IsAndroid()) return "Android";
        if (OperatingSystem.IsIOS()) return "iOS";
        if (OperatingSystem.IsWindows()) return "Windows";
        if (OperatingSystem.IsMacOS()) return "OSX";
        return "Linux";
    }
}
