// Stand-in for the HUDText add-on of NGUI: floating texts added under this object and removed after their stay.
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
    const float FadeDuration = 1f;
    readonly List<(GameObject go, float until)> mList = new List<(GameObject, float)>();

    public GameObject AddGameObject(GameObject prefab, Color c, float effect, Vector3 offset, float stayDuration)
    {
        var go = NGUITools.AddChild(gameObject, prefab);
        go.transform.localPosition = offset;
        go.transform.localScale = Vector3.one * effect;
        foreach (var w in go.GetComponentsInChildren<UIWidget>(true)) w.color = c;
        mList.Add((go, Time.time + stayDuration + FadeDuration));
        return go;
    }

    void Update()
    {
        foreach (var e in mList.ToArray())
        {
            if (e.until > Time.time) continue;
            mList.Remove(e);
            Destroy(e.go);
        }
    }
}
