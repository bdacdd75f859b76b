using UnityEngine;

// A model slot of the UI model panel: its camera frames what stands under the slot.
public class EntryModel : MonoBehaviour
{
    Camera _camera;
    Bounds _bounds;

    public Camera GetCamera => _camera != null ? _camera : (_camera = GetComponentInChildren<Camera>());

    // What the slot's camera renders, for a UI texture to show.
    public Texture Texture => GetCamera.targetTexture ?? (GetCamera.targetTexture = new RenderTexture(512, 512, 16));

    public void UpdateBounds()
    {
        _bounds = new Bounds(transform.position, Vector3.zero);
        foreach (var child in GetComponentsInChildren<Transform>())
            if (child.GetComponent<Camera>() == null) _bounds.Encapsulate(child.position);
    }

    public void UpdateCamera()
    {
        var camera = GetCamera;
        camera.orthographicSize = Mathf.Max(_bounds.extents.y, _bounds.extents.x / Mathf.Max(camera.aspect, 0.01f));
    }

    // Gives the slot back to its locator.
    public void Return() => gameObject.SetActive(false);
}
