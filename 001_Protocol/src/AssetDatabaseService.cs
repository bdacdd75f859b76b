/*
 * Resource service for the asset folder layout under Assets/_AssetBundles/. In this class every
 * asset and scene load throws NotSupportedException, while the existence check looks for a prefab
 * file under that folder, relative to the working directory. Inherited Resources loading still
 * works, and the fallback helpers in ResourceService call LoadAsset only when that prefab exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public class AssetDatabaseService : ResourceService
{
    public const string _AssetBundles = @"_AssetBundles/";
    public const string RootPath = @"Assets/" + _AssetBundles;

    private readonly string _assetBundlesFullPath; 
    
    public AssetDatabaseService()
    {
        // Absolute folder under Application.dataPath; AddExtension searches it, while IsExistAsset
        // uses the project-relative RootPath.
        _assetBundlesFullPath = StrBuilder.AppendThis(Application.dataPath + @"/", _AssetBundles);
    }
    
    public override T LoadAsset<T>(string path)
    {
        throw new NotSupportedException("[AssetDatabaseService:LoadAsset] Support Only UnityEditor");
    }

    public override void LoadAssetAsync<T>(string path, Action<T, float> action)
    {
        throw new NotSupportedException("[AssetDatabaseService:LoadAssetAsync] Support Only UnityEditor");
    }

    public override void LoadSceneAsync(string path, bool isAdditive, Action<float> action)
    {
        throw new NotSupportedException("[AssetDatabaseService:LoadAssetAsync] Support Only UnityEditor");
    }

    public override void Init()
    {
        
    }

    /// <summary>
    /// Reports progress once per timing step while the scene loads, then 1.0 when the operation is
    /// done, so the callback always ends with full progress.
    /// </summary>
    private System.Collections.Generic.IEnumerator<float> LoadSceneAsync(string assetName, LoadSceneMode mode, Action<float> action)
    {
        var operation = SceneManager.LoadSceneAsync(assetName, mode);
        
        while (false == operation.isDone)
        {
            action(operation.progress);
            
            yield return Timing.Next();
        }

        action(1.0f);
    }
    
    
    /// <summary>
    /// Returns a path that contains any dot unchanged; otherwise it finds the file's real extension
    /// on disk. Example: if the bundle folder holds "icon.png" and "icon.png.meta", a request
    /// naming icon gets ".png" appended. An empty string means the folder is missing or there is no
    /// match besides .meta files.
    /// </summary>
    private string AddExtension(string path)
    {
        //> 확장자가 없는 경우만 처리한다.
        if (true == path.Contains("."))
        {
            return path;
        }

        var array = StandAloneBundleService.GetAssetBundleNameAndAssetNameFromPath(path);
        var folder = StrBuilder.AppendThis(_assetBundlesFullPath, array[0]);
        if (false == Directory.Exists(folder))
        {
            return string.Empty;
        }

        var files = Directory.GetFiles(folder, StrBuilder.AppendThis(array[1], ".*"));
        if (0 == files.Length)
        {
            return string.Empty;
        }

        //> *.meta 파일을 제외한 파일을 반환 
        string fullPath = files.FirstOrDefault(e => false == e.Contains(".meta"));
        if (string.IsNullOrEmpty(fullPath))
        {
            return string.Empty;
        }

        //> 확장자만 추출하여, 나머지 경로와 합친다.
        return StrBuilder.AppendThis(path, Path.GetExtension(fullPath));
    }

    protected override bool IsExistAsset(string path)
    {
        return File.Exists(RootPath + path + ".prefab");
    }
}
