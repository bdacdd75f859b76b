/*
 * OnDidChangeGameObject rebuilds everything each time the model's game object changes: it clears
 * the trigger subscriptions and tiers, finds the tier children, applies the level, and adds a
 * trigger sphere whose receiver forwards enter and exit. On each enter, WatchSitDown polls the
 * rider's sitting state every frame. A change to seated starts a one-second interval, and a change
 * back stops it.
 */
using System;
using UniRx;
using UnityEngine;

// The campfire's model side: its level tiers, and the trigger around it that the main actor enters, sits down at
// (adding fire every second while seated) and leaves.
public partial class CampFireWorldObjController
{
    private const float AddFireInterval = 1f;

    private void OnDidChangeGameObject(IUnityModel uModel)
    {
        _triggerDisposables.Clear();
        _levels.Clear();
        if (uModel == null || uModel.GameObject == null) return;
        var root = uModel.GameObject.transform;
        // Tiers 2 and 3 map to the children "Level02" and "Level03"; a missing child is left out
        // of _levels.
        for (short tier = 2; tier <= 3; tier++)
        {
            var level = root.Find("Level0" + tier);
            if (level != null) _levels[tier] = level;
        }
        OnLevelUp();

        // Parenting with worldPositionStays false keeps the trigger at the model's local origin.
        _triggerGameObject = new GameObject("CampFireTrigger") { layer = _layer };
        _triggerGameObject.transform.SetParent(root, false);
        _triggerGameObject.AddComponent<SphereCollider>().isTrigger = true;
        var receiver = _triggerGameObject.AddComponent<TriggerReceiver>();
        receiver.Enter = c => { OnTriggerEnter(c); WatchSitDown(); };
        receiver.Exit = OnTriggerExit;
    }

    private void WatchSitDown()
    {
        var rider = _colliderActor as IRider;
        if (rider == null) return;
        // Ends any earlier watch, so entering again does not leave two polls running.
        DisposableExtensions.SafeDisposeKill(ref _whenSitDownDisposable);
        // This starts false, so a rider who is already seated starts the interval on the first
        // polled frame.
        var isSitDown = false;
        _whenSitDownDisposable = Observable.EveryUpdate().Where(_ => rider.IsSitDown != isSitDown).Subscribe(_ =>
        {
            isSitDown = rider.IsSitDown;
            // Each change stops the running interval, so sitting again restarts the count from a
            // full second.
            DisposableExtensions.SafeDisposeKill(ref _updateDisposable);
            if (isSitDown) _updateDisposable = Observable.Interval(TimeSpan.FromSeconds(AddFireInterval)).Subscribe(beh);
        });
    }

    /// <summary>
    /// Passes the created object's Unity trigger callbacks to the assigned actions; an unassigned
    /// action is skipped.
    /// </summary>
    private class TriggerReceiver : MonoBehaviour
    {
        public Action<Collider> Enter;
        public Action<Collider> Exit;
        private void OnTriggerEnter(Collider other) => Enter?.Invoke(other);
        private void OnTriggerExit(Collider other) => Exit?.Invoke(other);
    }
}
