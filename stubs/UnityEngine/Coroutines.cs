// Part of the stand-in for Unity's engine: coroutines, yield instructions, AsyncOperation and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    /// <summary>
    /// Only isDone is offered; Unity's AsyncOperation also has progress, priority,
    /// allowSceneActivation and a completed event.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        internal virtual bool Done { get { return done; } }
        public bool isDone { get { return Done; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int yieldFrame;
        internal double until;
        internal bool done;
    }

    internal static class Coroutines
    {
        class Invocation { public MonoBehaviour owner; public string name; public double due; public float rate; public int frame; }

        static readonly List<Coroutine> all = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();

        internal static void Clear() { all.Clear(); invokes.Clear(); }

        internal static Coroutine Start(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (!mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            if (routine == null) return null;
            var c = new Coroutine { owner = mb, methodName = methodName };
            c.stack.Push(routine);
            all.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(c); return; }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
                c.wait = y;
                c.yieldFrame = EngineHost.frameCount;
                var w = y as WaitForSeconds;
                if (w != null) c.until = EngineHost.time + w.m_Seconds;
                return;
            }
        }

        static void Finish(Coroutine c) { c.done = true; all.Remove(c); }

        static bool Ready(Coroutine c)
        {
            if (EngineHost.frameCount <= c.yieldFrame) return false;
            if (c.wait is WaitForSeconds) return EngineHost.time + 1e-5 >= c.until;
            var other = c.wait as Coroutine;
            if (other != null) return other.done;
            var op = c.wait as AsyncOperation;
            if (op != null) return op.isDone;
            return true;
        }

        internal static void Step()
        {
            foreach (var c in all.ToArray())
                if (!c.done && !(c.wait is WaitForEndOfFrame) && Ready(c)) Advance(c);
            foreach (var inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv)) continue;
                if (!inv.owner) { invokes.Remove(inv); continue; }
                if (EngineHost.frameCount <= inv.frame || EngineHost.time + 1e-5 < inv.due) continue;
                if (inv.rate > 0) { inv.due += inv.rate; inv.frame = EngineHost.frameCount; }
                else invokes.Remove(inv);
                var m = EngineHost.FindMethod(inv.owner.GetType(), inv.name, 0);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.name + " couldn't be called."); continue; }
                try { m.Invoke(inv.owner, null); }
                catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }

        internal static void EndOfFrame()
        {
            foreach (var c in all.ToArray())
                if (!c.done && c.wait is WaitForEndOfFrame) Advance(c);
        }

        internal static void Stop(MonoBehaviour mb, Func<Coroutine, bool> which)
        {
            foreach (var c in all.ToArray()) if (c.owner == (object)mb && which(c)) Finish(c);
        }

        internal static void StopWhere(Func<MonoBehaviour, bool> owner)
        {
            foreach (var c in all.ToArray()) if (owner(c.owner)) Finish(c);
            invokes.RemoveAll(i => i.owner.destroyed || i.owner.go.destroyed);
        }

        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
        {
            invokes.Add(new Invocation { owner = mb, name = name, due = EngineHost.time + time, rate = rate, frame = EngineHost.frameCount });
        }
        internal static void CancelInvoke(MonoBehaviour mb) { invokes.RemoveAll(i => i.owner == (object)mb); }
    }
}
