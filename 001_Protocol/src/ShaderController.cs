using System.Linq;
using UnityEngine;

// Material helpers for character models: the UI-model render switch, colour by part and shader relinking after a
// bundle load.
public static class ShaderController
{
    private static readonly int UIModeId = Shader.PropertyToID("_UIMode");

    public static void SetUIMode(ref Material[] materials, bool isUIMode)
    {
        foreach (var material in materials) material.SetFloat(UIModeId, isUIMode ? 1f : 0f);
    }

    // The materials of the renderers under the transform whose object name contains the given name; null if none.
    public static Material[] GetMaterialsInChildren(this Transform transform, string name)
    {
        var materials = transform.GetComponentsInChildren<Renderer>().Where(r => r.name.Contains(name)).SelectMany(r => r.materials).ToArray();
        return materials.Length > 0 ? materials : null;
    }

    public static void SetColor(this Material[] materials, int nameId, Color color)
    {
        foreach (var material in materials) material.SetColor(nameId, color);
    }

    public static void LinkShaders(this GameObject gameObject)
    {
        foreach (var renderer in gameObject.GetComponentsInChildren<Renderer>())
            foreach (var material in renderer.materials)
                if (material != null && material.shader != null) material.shader = Shader.Find(material.shader.name);
    }
}
