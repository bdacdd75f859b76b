// Stand-in for the UniRx triggers on pooled objects: OnSpawned/OnDespawned messages of PathologicalGames SpawnPool as observables.
using System;
using System.Reactive.Subjects;
using PathologicalGames;
using UnityEngine;

namespace UniRx
{
    public class ObservablePoolTrigger : MonoBehaviour
    {
        internal readonly Subject<GameObject> spawned = new Subject<GameObject>(), despawned = new Subject<GameObject>();
        void OnSpawned(SpawnPool pool) => spawned.OnNext(gameObject);
        void OnDespawned(SpawnPool pool) => despawned.OnNext(gameObject);
    }

    public static class PoolObservableExtensions
    {
        static ObservablePoolTrigger Trigger(Component c) => c.TryGetComponent(out ObservablePoolTrigger t) ? t : c.gameObject.AddComponent<ObservablePoolTrigger>();
        public static IObservable<GameObject> OnSpawnedAsObservable(this Component component) => Trigger(component).spawned;
        public static IObservable<GameObject> OnDespawnedAsObservable(this Component component) => Trigger(component).despawned;
    }
}
