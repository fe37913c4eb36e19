// Stand-in for the DiskUtils plug-in: free disk space of the game's writable folder, through DriveInfo.
using System.IO;
using UnityEngine;

public static class DiskUtils
{
    // Free space in megabytes on the drive of Application.persistentDataPath.
    public static int CheckAvailableSpace(bool isExternalStorage = true)
    {
        string path = Application.persistentDataPath;
        if (!Directory.Exists(path)) path = Path.GetPathRoot(Path.GetFullPath(path));
        return (int)(new DriveInfo(path).AvailableFreeSpace / 1048576);
    }
}
