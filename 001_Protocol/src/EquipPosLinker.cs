using UnityEngine;

// Points at a model's attachment nodes: the saddle a rider sits in, and a node per attach type, named after it.
public class EquipPosLinker : MonoBehaviour
{
    public Transform trSaddle;

    public Transform GetNode(ATTACH_NODE_TYPE type) => type == ATTACH_NODE_TYPE.NONE ? transform : Find(transform, type.ToString());

    private static Transform Find(Transform parent, string name)
    {
        foreach (Transform child in parent)
        {
            if (child.name == name) return child;
            var found = Find(child, name);
            if (found != null) return found;
        }
        return null;
    }
}
