using System.Collections.Generic;
using UnityEngine;

// Hands out model panel entries: slots far from the map, each with its own camera, reused once given back.
public class ModelPanelEntryLocator
{
    private static readonly Vector3 Origin = new Vector3(0, -1000, 0);
    private const float Spacing = 100f;
    private readonly List<EntryModel> _entries = new List<EntryModel>();

    public EntryModel GetEntry()
    {
        var entry = _entries.Find(e => e != null && !e.gameObject.activeSelf);
        if (entry == null)
        {
            entry = new GameObject("ModelPanelEntry" + _entries.Count).AddComponent<EntryModel>();
            entry.transform.position = Origin + Vector3.right * (Spacing * _entries.Count);
            var camera = new GameObject("Camera").AddComponent<Camera>();
            camera.transform.SetParent(entry.transform, false);
            _entries.Add(entry);
        }
        entry.gameObject.SetActive(true);
        return entry;
    }
}
