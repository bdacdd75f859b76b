// Stand-in for the Unity engine's animation part: Animator keeps its parameters and its states: the base layer starts in
// Idle, a state played or a trigger's state of the same name is entered, and any other state than Idle ends after a clip
// length of one second, back in Idle. Curves evaluate linearly.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }
    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }

    public class RuntimeAnimatorController : Object { }
    public class StateMachineBehaviour : ScriptableObject { }
    public class AnimatorControllerParameter { public string name { get; set; } public AnimatorControllerParameterType type { get; set; } }
    public struct AnimatorStateInfo { public int fullPathHash { get; internal set; } }
    public struct AnimatorTransitionInfo { }
    public struct AnimatorClipInfo { }

    public class Animator : Behaviour
    {
        Dictionary<int, AnimatorControllerParameter> names = new Dictionary<int, AnimatorControllerParameter>();
        Dictionary<int, float> values = new Dictionary<int, float>();
        Dictionary<int, (int hash, float at)> states = new Dictionary<int, (int, float)>();
        internal override void Cloned() { names = new Dictionary<int, AnimatorControllerParameter>(names); values = new Dictionary<int, float>(values); states = new Dictionary<int, (int, float)>(states); }
        static readonly ConcurrentDictionary<int, string> hashed = new ConcurrentDictionary<int, string>();
        static readonly int idle = StringToHash("Base Layer.Idle");
        const float ClipLength = 1;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool applyRootMotion { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public float speed { get; set; } = 1;
        public bool isInitialized => runtimeAnimatorController is not null && isActiveAndEnabled;
        public AnimatorControllerParameter[] parameters => names.Values.ToArray();

        public static int StringToHash(string name)
        {
            int hash;
            unchecked { uint h = 2166136261; foreach (var c in name ?? "") { h ^= c; h *= 16777619; } hash = (int)h; }
            hashed[hash] = name ?? "";
            return hash;
        }
        // A state's short name stands for its full path in the base layer.
        static int FullPath(int hash) => hashed.TryGetValue(hash, out var n) && !n.Contains('.') ? StringToHash("Base Layer." + n) : hash;
        void Enter(int layer, int hash) => states[Math.Max(layer, 0)] = (FullPath(hash), Time.time);
        int Current(int layer) => states.TryGetValue(layer, out var s) && (s.hash == idle || Time.time - s.at < ClipLength) ? s.hash : layer == 0 ? idle : 0;
        void Set(string name, int id, AnimatorControllerParameterType type, float v)
        {
            if (name is not null && !names.ContainsKey(id)) names[id] = new AnimatorControllerParameter { name = name, type = type };
            values[id] = v;
        }
        float Get(int id) => values.TryGetValue(id, out var v) ? v : 0;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => Get(id) != 0;
        public void SetBool(string name, bool value) => Set(name, StringToHash(name), AnimatorControllerParameterType.Bool, value ? 1 : 0);
        public void SetBool(int id, bool value) => Set(null, id, AnimatorControllerParameterType.Bool, value ? 1 : 0);
        public float GetFloat(string name) => GetFloat(StringToHash(name));
        public float GetFloat(int id) => Get(id);
        public void SetFloat(string name, float value) => Set(name, StringToHash(name), AnimatorControllerParameterType.Float, value);
        public void SetFloat(int id, float value) => Set(null, id, AnimatorControllerParameterType.Float, value);
        public void SetFloat(string name, float value, float dampTime, float deltaTime) => SetFloat(StringToHash(name), value, dampTime, deltaTime, name);
        public void SetFloat(int id, float value, float dampTime, float deltaTime) => SetFloat(id, value, dampTime, deltaTime, null);
        void SetFloat(int id, float value, float dampTime, float deltaTime, string name)
        { var c = Get(id); Set(name, id, AnimatorControllerParameterType.Float, dampTime <= 0 ? value : c + (value - c) * Mathf.Clamp01(deltaTime / dampTime)); }
        public int GetInteger(string name) => GetInteger(StringToHash(name));
        public int GetInteger(int id) => (int)Get(id);
        public void SetInteger(string name, int value) => Set(name, StringToHash(name), AnimatorControllerParameterType.Int, value);
        public void SetInteger(int id, int value) => Set(null, id, AnimatorControllerParameterType.Int, value);
        /// <summary>
        /// The trigger's state on the base layer is entered at once, and the trigger stays set
        /// until ResetTrigger; in Unity a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) { Set(name, StringToHash(name), AnimatorControllerParameterType.Trigger, 1); Enter(0, StringToHash(name)); }
        public void SetTrigger(int id) { Set(null, id, AnimatorControllerParameterType.Trigger, 1); Enter(0, id); }
        public void ResetTrigger(string name) => Set(name, StringToHash(name), AnimatorControllerParameterType.Trigger, 0);
        public void ResetTrigger(int id) => Set(null, id, AnimatorControllerParameterType.Trigger, 0);

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => Play(StringToHash(stateName), layer, normalizedTime);
        /// <summary>
        /// normalizedTime is ignored, so the state always starts at its beginning, unlike Unity,
        /// which can start it partway.
        /// </summary>
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) => Enter(layer, stateNameHash);
        /// <summary>
        /// True for any state once a controller is set, unlike Unity, which checks that the layer
        /// has that state.
        /// </summary>
        public bool HasState(int layerIndex, int stateID) => runtimeAnimatorController is not null;
        /// <summary>
        /// Always false, unlike Unity, which reports the blend between two states.
        /// </summary>
        public bool IsInTransition(int layerIndex) => false;
        public bool IsInState(int layerIndex, int stateHash) => Current(layerIndex) == FullPath(stateHash);
        public bool IsInState(int layerIndex, string stateName) => IsInState(layerIndex, StringToHash(stateName));
        public bool IsInState(int stateHash) => IsInState(0, stateHash);
        public bool IsInState(string stateName) => IsInState(0, stateName);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { fullPathHash = Current(layerIndex) };
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => default;
        public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex) => default;
        /// <summary>
        /// Always empty, unlike Unity, which lists the clips of the current state.
        /// </summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) => new AnimatorClipInfo[0];
        public AnimatorClipInfo[] GetNextAnimatorClipInfo(int layerIndex) => new AnimatorClipInfo[0];
        /// <summary>
        /// Never finds one, unlike Unity, which returns the controller's state machine behaviours.
        /// </summary>
        public T GetBehaviour<T>() where T : StateMachineBehaviour => null;
        public T[] GetBehaviours<T>() where T : StateMachineBehaviour => new T[0];
    }

    public struct Keyframe
    {
        public float time { get; set; }
        public float value { get; set; }
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        readonly List<Keyframe> keyList;
        public AnimationCurve(params Keyframe[] keys) => keyList = keys.OrderBy(k => k.time).ToList();
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) => new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        public float Evaluate(float time)
        {
            if (keyList.Count == 0) return 0;
            if (time <= keyList[0].time) return keyList[0].value;
            for (int i = 1; i < keyList.Count; i++)
                if (time <= keyList[i].time) { var a = keyList[i - 1]; var b = keyList[i]; return Mathf.Lerp(a.value, b.value, (time - a.time) / (b.time - a.time)); }
            return keyList[keyList.Count - 1].value;
        }
    }

    public sealed class AnimationEvent
    {
        public float floatParameter { get; set; }
        public float time { get; set; }
    }
}
