// Stand-in for UnityEngine.MonoBehaviour and its coroutines, Invoke and the yield instructions; Player steps them once a frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, startQueued;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<Player.InvokeEntry> invokes = new List<Player.InvokeEntry>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            return Player.StartCoroutine(this, routine, null);   // as in Unity, StopCoroutine(string) stops only what was started by name
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = Player.CallMethod(this, methodName, value, true) as IEnumerator;
            if (routine == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return Player.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(string methodName) { foreach (Coroutine c in coroutines.ToArray()) if (c.methodName == methodName) c.Stop(); }
        public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in coroutines.ToArray()) if (c.routine == routine) c.Stop(); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
        public void StopAllCoroutines() { foreach (Coroutine c in coroutines.ToArray()) c.Stop(); }

        public void Invoke(string methodName, float time) { invokes.Add(new Player.InvokeEntry(methodName, Time.time + time, -1f)); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { invokes.Add(new Player.InvokeEntry(methodName, Time.time + time, repeatRate)); }
        public void CancelInvoke() { invokes.Clear(); }
        public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.method == methodName); }
        public bool IsInvoking(string methodName) { return invokes.Exists(i => i.method == methodName); }
        public bool IsInvoking() { return invokes.Count > 0; }

        public static void print(object message) { Debug.Log(message); }

    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private object _waitFor;
        private float _waitUntil;
        private int _waitFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner; this.routine = routine; this.methodName = methodName;
            _stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        internal bool WaitsForEndOfFrame { get { return _waitFor is WaitForEndOfFrame; } }
        internal bool WaitsFor(object what) { return _waitFor == what; }

        private bool Ready(bool endOfFrame)
        {
            if (_waitFor is WaitForEndOfFrame) return endOfFrame || Time.frameCount > _waitFrame;
            if (Time.frameCount <= _waitFrame) return false;
            if (_waitFor is WaitForSeconds) return Time.time >= _waitUntil;
            if (_waitFor is Coroutine) return ((Coroutine)_waitFor).done;
            if (_waitFor is WWW) return ((WWW)_waitFor).isDone;
            if (_waitFor is AsyncOperation) return ((AsyncOperation)_waitFor).isDone;
            return true;
        }

        // Runs the routine up to its next yield (the first time at once, later when what it waits for is ready).
        internal void Step(bool first, bool endOfFrame)
        {
            if (done) return;
            if (!first && !Ready(endOfFrame)) return;
            while (true)
            {
                IEnumerator top = _stack.Peek();
                bool more = top.MoveNext();
                if (done) return;
                if (!more)
                {
                    _stack.Pop();
                    if (_stack.Count == 0) { Stop(); return; }
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator) { _stack.Push((IEnumerator)cur); continue; }
                _waitFor = cur;
                _waitFrame = Time.frameCount;
                if (cur is WaitForSeconds) _waitUntil = Time.time + ((WaitForSeconds)cur).seconds;
                return;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        /// <summary>
        /// Priority is only stored and nothing here reads it; in Unity it orders pending
        /// asynchronous operations.
        /// </summary>
        public int priority { get; set; }
    }
}
