/*
 * A component whose only data is a serialized frame path.
 */
using UnityEngine;

public class FrameSpawner : MonoBehaviour
{
    public string FramePath;
}
