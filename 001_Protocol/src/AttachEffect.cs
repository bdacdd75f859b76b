using UnityEngine;

// An effect part of a hit prefab; the target's input model is handed each one with the hit's direction.
public class AttachEffect : MonoBehaviour, IAttachEffect
{
}
