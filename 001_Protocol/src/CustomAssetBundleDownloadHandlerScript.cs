/*
 * Streams a downloaded bundle straight into a file under a root folder instead of keeping it in
 * memory. The constructor opens the file only when the target stays inside the root and contains a
 * '/'. Unity then feeds chunks to ReceiveData, CompleteContent closes the file and sets IsValid,
 * and progress comes from the announced content length.
 */
using UnityEngine.Networking;
using System;
using System.IO;
using AssetBundles;

public class CustomAssetBundleDownloadHandlerScript: DownloadHandlerScript
{
    private readonly BundleFileInfo _info;
    private readonly FileStream _fs;
    private int _received;
    private readonly string _fullPath;

    private int _expected = -1;
    
    /// <summary>
    /// The preallocated buffer of info.size bytes is handed to Unity to reuse for incoming chunks.
    /// </summary>
    public CustomAssetBundleDownloadHandlerScript(string path, BundleFileInfo info) : base(new byte[info.size]/*사이즈 만큼 미리 메모리에 할당*/)
    {
        _info = info;
        _fullPath = Path.Combine(path, info.name);

        if (false == IsInsideRoot(path, _fullPath))
            return;

        int index = _fullPath.LastIndexOf('/');
        if (0 > index)
            return;

        string dir = _fullPath.Substring(0,index);
        if (false == Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
            
        _fs = new FileStream(_fullPath, FileMode.Create, FileAccess.Write);
    }

    private static bool IsInsideRoot(string rootPath, string fullPath)
    {
        try
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(rootPath) ? "." : rootPath);
            if (false == root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }

            string target = Path.GetFullPath(fullPath);
            return target.StartsWith(root, StringComparison.Ordinal);
        }
        catch (Exception)
        {
            return false;
        }
    }

    public bool IsValid { get; private set; }

    /// <summary>
    /// Data goes to the file, so there is nothing to return.
    /// </summary>
    protected override byte[] GetData() { return null; }

    /// <summary>
    /// Example: 512 of 2048 bytes gives 0.25; until a content length arrives progress stays 0.
    /// </summary>
    protected override float GetProgress()
    {
        if (_expected < 0) {
            return 0;
        }
        return (float)_received/_expected;
    }

    protected override void ReceiveContentLength(int contentLength)
    {
        _expected = contentLength;
    }
    
    /// <summary>
    /// Returning false, as when the file could not be opened, tells Unity to stop the download, so
    /// IsValid stays false.
    /// </summary>
    protected override bool ReceiveData(byte[] data, int dataLength)
    {
        if (data == null || dataLength < 1 || _fs == null)
        {
            return false;
        }
        _received += dataLength;
        _fs.Write(data, 0, dataLength);
        return true;
    }

    protected override void CompleteContent()
    {
        if (_fs == null)
        {
            return;
        }

        _fs.Close();
        
        IsValid = true;
    }

    public override void Dispose()
    {
        if (_fs != null)
        {
            _fs.Close();
        }
        base.Dispose();
    }
}
