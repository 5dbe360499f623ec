// Part of the stand-in for Unity's engine: UnityEngine.Events (UnityAction, UnityEvent).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal List<Delegate> listeners = new List<Delegate>();

        public void RemoveAllListeners() { listeners.Clear(); }
        protected void Add(Delegate d) { listeners.Add(d); }
        protected void Remove(Delegate d) { listeners.Remove(d); }
        protected Delegate[] Snapshot() { return listeners.ToArray(); }

        // Instantiate: a copy whose listeners on objects inside the copied hierarchy point at the copies.
        internal UnityEventBase CloneWith(Func<object, object> remap)
        {
            // Listeners added by AddListener are copied and remapped here. Unity does not
            // serialize such runtime listeners, so its instantiated copies start without them.
            var copy = (UnityEventBase)MemberwiseClone();
            copy.listeners = new List<Delegate>();
            foreach (var d in listeners)
            {
                var target = d.Target == null ? null : remap(d.Target);
                copy.listeners.Add(target == d.Target ? d : Delegate.CreateDelegate(d.GetType(), target, d.Method));
            }
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { foreach (UnityAction a in Snapshot()) a(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Snapshot()) a(arg0); }
    }
}
