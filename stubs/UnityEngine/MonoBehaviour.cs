// Stand-in for the Unity engine's MonoBehaviour, coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enabledCalled;
        internal List<Coroutine> routines = new List<Coroutine>();
        internal List<(string name, float at, float repeat)> invokes = new List<(string, float, float)>();
        internal override void Cloned() { awoken = started = enabledCalled = false; routines = new List<Coroutine>(); invokes = new List<(string, float, float)>(); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy) { Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!"); return null; }
            var c = new Coroutine(routine) { owner = this };
            routines.Add(c); c.Advance();
            return c;
        }
        public Coroutine StartCoroutine(string methodName, object value = null) => Engine.Call(this, methodName, value) is IEnumerator e ? StartCoroutine(e) : null;
        public void StopCoroutine(Coroutine routine) { if (routine is null) return; routine.Stop(); routines.Remove(routine); }
        public void StopCoroutine(IEnumerator routine) => StopCoroutine(routines.Find(c => c.Root == routine));
        public void StopAllCoroutines() { foreach (var c in routines) c.Stop(); routines.Clear(); }
        public void Invoke(string methodName, float time) => invokes.Add((methodName, Time.time + time, 0));

        internal void RunInvokes()
        {
            for (int i = 0; i < invokes.Count; i++)
            {
                var v = invokes[i];
                if (Time.time < v.at) continue;
                if (v.repeat > 0) invokes[i] = (v.name, v.at + v.repeat, v.repeat); else invokes.RemoveAt(i--);
                Engine.Call(this, v.name, null);
            }
        }
        internal void RunRoutines()
        {
            foreach (var c in routines.ToArray()) if (!c.done && c.Ready()) c.Advance();
            routines.RemoveAll(c => c.done);
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly IEnumerator Root;
        internal MonoBehaviour owner;
        internal bool done;
        object wait; int frame; float until;
        internal Coroutine(IEnumerator root) { Root = root; if (root is not null) stack.Push(root); }
        internal void Stop() { done = true; stack.Clear(); }
        internal bool Ready() => wait switch
        {
            WaitForSeconds => Time.frameCount > frame && Time.time >= until,
            Coroutine c => c.done,
            AsyncOperation o => o.isDone,
            _ => Time.frameCount > frame,
        };
        internal void Advance()
        {
            while (!done && stack.Count > 0)
            {
                var e = stack.Peek(); bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); Stop(); break; }
                if (done) break;
                if (!more) { stack.Pop(); continue; }
                var y = e.Current;
                if (y is IEnumerator n) { stack.Push(n); continue; }
                wait = y; frame = Time.frameCount;
                if (y is WaitForSeconds s) until = Time.time + s.seconds;
                return;
            }
            done = true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) => this.seconds = seconds; }
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public bool isDone => done;
        /// <summary>
        /// progress is only ever 0 or 1 in this stub. Unity reports values in between while the
        /// operation runs.
        /// </summary>
        public float progress => done ? 1 : 0;
        /// <summary>
        /// Complete is the only way to finish an operation here, so a coroutine waiting on one
        /// stays parked until some caller invokes it.
        /// </summary>
        internal void Complete() => done = true;
    }
}
