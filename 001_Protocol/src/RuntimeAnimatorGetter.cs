using Network;
using UnityEngine;

// Gives the animator controller of a model: the one under the model's path in Resources.
public class RuntimeAnimatorGetter : IGetter<IModelData, RuntimeAnimatorController>
{
    public static readonly IGetter<IModelData, RuntimeAnimatorController> Null = new NullGetter();

    public RuntimeAnimatorController Get(IModelData modelData) => Resources.Load<RuntimeAnimatorController>(modelData.PrefabPath);

    private class NullGetter : IGetter<IModelData, RuntimeAnimatorController>
    {
        public RuntimeAnimatorController Get(IModelData modelData) => null;
    }
}
