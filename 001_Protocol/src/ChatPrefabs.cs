/*
 * A serializable holder for a single label prefab GameObject reference.
 */
using UnityEngine;

[System.Serializable]
public class ChatPrefabs
{
    public GameObject Label;
}
