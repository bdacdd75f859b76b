/*
 * A minimap icon: its Owner transform, class number, sprite, and calls to set or clear a quest
 * icon.
 */
using UnityEngine;

public interface IMiniMapIconInfo
{
    Transform Owner { get; }
    int ClassNo { get; }
    UISprite Icon { get; }
    void SetQuestIcon();
    void ClearQuestIcon();
}
