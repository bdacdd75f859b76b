/*
 * Free bytes on the drive that holds the application's data path.
 */
using System.IO;
using UnityEngine;

public static class DiskSpace
{
    public static ulong FreeSize => (ulong) new DriveInfo(Path.GetFullPath(Application.dataPath)).AvailableFreeSpace;
}
