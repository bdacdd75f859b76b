/*
 * Sets up a model with a biped flag, a starting position and a starting Y rotation.
 */
using UnityEngine;

public interface IModelInitializer
{
    void Initialize(bool isBiped, Vector3 initPos, float initRotY);
}
