// Stand-in for PathologicalGames PoolManager: SpawnPools that reuse despawned GameObjects and send OnSpawned/OnDespawned.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class InstanceHandler
    {
        public delegate GameObject InstantiateDelegate(GameObject prefab, Vector3 pos, Quaternion rot);
        public static InstantiateDelegate InstantiateDelegates;

        internal static GameObject InstantiatePrefab(GameObject prefab, Vector3 pos, Quaternion rot) =>
            InstantiateDelegates != null ? InstantiateDelegates(prefab, pos, rot) : Object.Instantiate(prefab, pos, rot);
    }

    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict : Dictionary<string, SpawnPool>
    {
        public SpawnPool Create(string poolName)
        {
            var pool = new GameObject(poolName + "Pool").AddComponent<SpawnPool>();
            // The program makes its pools once for the whole run, so they stay across scene loads.
            Object.DontDestroyOnLoad(pool.gameObject);
            pool.poolName = poolName;
            this[poolName] = pool;
            return pool;
        }
    }

    public class PrefabPool
    {
        public Transform prefab;
        public bool cullDespawned;
        public int cullAbove = 50, cullMaxPerPass = 5;
        internal readonly List<Transform> spawned = new List<Transform>(), despawned = new List<Transform>();

        public PrefabPool(Transform prefab) { this.prefab = prefab; }

        internal Transform SpawnInstance(Vector3 pos, Quaternion rot)
        {
            Transform inst = null;
            while (despawned.Count > 0 && inst == null) { inst = despawned[0]; despawned.RemoveAt(0); }
            if (inst == null) inst = InstanceHandler.InstantiatePrefab(prefab.gameObject, pos, rot).transform;
            inst.position = pos;
            inst.rotation = rot;
            spawned.Add(inst);
            return inst;
        }

        /// <summary>
        /// Culling runs at once on each despawn here, removing up to cullMaxPerPass of the oldest
        /// despawned instances while the pool holds more than cullAbove in all; PoolManager instead
        /// waits its cull delay before each pass.
        /// </summary>
        internal void Cull()
        {
            if (!cullDespawned) return;
            for (int n = 0; n < cullMaxPerPass && despawned.Count > 0 && spawned.Count + despawned.Count > cullAbove; n++)
            {
                var t = despawned[0];
                despawned.RemoveAt(0);
                Object.Destroy(t.gameObject);
            }
        }
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        public bool matchPoolScale;
        public int Count { get { var n = 0; foreach (var p in mPrefabPools) n += p.spawned.Count; return n; } }
        readonly List<PrefabPool> mPrefabPools = new List<PrefabPool>();

        public Dictionary<string, PrefabPool> prefabPools
        {
            get
            {
                var dict = new Dictionary<string, PrefabPool>();
                foreach (var p in mPrefabPools) dict[p.prefab.name] = p;
                return dict;
            }
        }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, Transform parent)
        {
            var pp = mPrefabPools.Find(p => p.prefab == prefab);
            if (pp == null) mPrefabPools.Add(pp = new PrefabPool(prefab));
            var inst = pp.SpawnInstance(pos, rot);
            inst.SetParent(parent != null ? parent : transform, true);
            if (matchPoolScale) inst.localScale = Vector3.one;
            inst.gameObject.SetActive(true);
            inst.gameObject.BroadcastMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
            return inst;
        }

        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot, Transform parent) => Spawn(prefab.transform, pos, rot, parent);

        /// <summary>
        /// The source is played but never despawned here; PoolManager's AudioSource overload also
        /// despawns the instance once the clip stops playing.
        /// </summary>
        public AudioSource Spawn(AudioSource prefab, Vector3 pos, Quaternion rot, Transform parent)
        {
            var source = Spawn(prefab.transform, pos, rot, parent).GetComponent<AudioSource>();
            source.Play();
            return source;
        }

        /// <summary>
        /// The particles are played but stay spawned here; PoolManager's ParticleSystem overload
        /// despawns the instance once it has no live particles.
        /// </summary>
        public ParticleSystem Spawn(ParticleSystem prefab, Vector3 pos, Quaternion rot, Transform parent)
        {
            var particle = Spawn(prefab.transform, pos, rot, parent).GetComponent<ParticleSystem>();
            particle.Play(true);
            return particle;
        }

        public void Despawn(Transform instance)
        {
            var pp = mPrefabPools.Find(p => p.spawned.Contains(instance));
            if (pp == null) { Debug.LogWarning(poolName + " SpawnPool: " + (instance != null ? instance.name : "null") + " is not spawned by this pool"); return; }
            instance.gameObject.BroadcastMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
            pp.spawned.Remove(instance);
            pp.despawned.Add(instance);
            instance.SetParent(transform, false);
            instance.gameObject.SetActive(false);
            pp.Cull();
        }

        public void Despawn(Transform instance, Transform parent)
        {
            Despawn(instance);
            instance.SetParent(parent, false);
        }

        public void Despawn(Transform instance, float seconds) => Despawn(instance, seconds, transform);
        public void Despawn(Transform instance, float seconds, Transform parent) => StartCoroutine(DespawnLater(instance, seconds, parent));

        IEnumerator DespawnLater(Transform instance, float seconds, Transform parent)
        {
            yield return new WaitForSeconds(seconds);
            if (instance != null && mPrefabPools.Exists(p => p.spawned.Contains(instance))) Despawn(instance, parent);
        }

        public Transform GetPrefab(Transform instance)
        {
            var pp = mPrefabPools.Find(p => p.spawned.Contains(instance) || p.despawned.Contains(instance));
            return pp?.prefab;
        }
    }
}
