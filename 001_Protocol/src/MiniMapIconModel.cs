/*
 * Registry of minimap icons keyed by their owner Transform.
 */
using System.Collections.Generic;
using UnityEngine;

public class MiniMapIconModel
{
    private readonly Dictionary<Transform, MiniMapIconInfoMono> _miniMapIconInfos = new Dictionary<Transform, MiniMapIconInfoMono>();

    public IDictionary<Transform, MiniMapIconInfoMono> MiniMapIconInfos
    {
        get
        {
            return _miniMapIconInfos;
        }
    }

    /// <summary>
    /// The first icon registered for an owner wins, and later ones are ignored. A null Owner makes
    /// the Dictionary throw.
    /// </summary>
    public void AddMiniMapIconInfo(MiniMapIconInfoMono iconInfo)
    {
        if (_miniMapIconInfos.ContainsKey(iconInfo.Owner))
            return;

        _miniMapIconInfos.Add(iconInfo.Owner, iconInfo);
    }

    /// <summary>
    /// Removing an unknown owner does nothing.
    /// </summary>
    public void RemoveMiniMapIconInfo(Transform owner)
    {
        _miniMapIconInfos.Remove(owner);
    }

    public bool TryGetIconInfo(Transform owner, out MiniMapIconInfoMono info)
    {
        return _miniMapIconInfos.TryGetValue(owner, out info);
    }
}
