// Stand-in for the Mobile Native Popups plugin: the native preloader is a device overlay, so only its shown state is kept.
public static class MNP
{
    public static bool IsPreloaderShown { get; private set; }
    public static void ShowPreloader() => IsPreloaderShown = true;
    public static void HidePreloader() => IsPreloaderShown = false;
}
