/*
 * Acts on a GameObject with model data, destroys, and despawns a transform.
 */
using UnityEngine;

public interface IUnityModelController
{
    void Action(GameObject gameObject, IModelData modelData);
    void Destory();
    void Despawn(Transform tr);
}
