// Stand-in for UnityEngine.Events: the UnityAction delegates and UnityEvent, holding listeners and calling them on Invoke.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// Listeners added with AddListener stand for the calls wired in the inspector: a copy made by
    /// Instantiate keeps them. The engine's own links (a ScrollRect listening to its Scrollbar) are
    /// made again by the copy when it is enabled, so Copy() leaves them out.
    /// </summary>
    public abstract class UnityEventBase
    {
        List<Delegate> m_Calls = new List<Delegate>();
        List<Delegate> m_EngineCalls = new List<Delegate>();

        internal UnityEventBase Copy(IDictionary<object, object> map)
        {
            UnityEventBase copy = (UnityEventBase)MemberwiseClone();
            copy.m_Calls = m_Calls.ConvertAll(d => Copy(d, map));
            copy.m_EngineCalls = new List<Delegate>();
            return copy;
        }

        // A call to an object of the copied hierarchy goes to its copy, as Unity's persistent calls
        // do; a lambda's copy holds the copies of the objects and calls that it holds.
        static Delegate Copy(Delegate d, IDictionary<object, object> map)
        {
            object target = d.Target;
            if (target == null) return d;
            if (!map.TryGetValue(target, out object t))
            {
                if (!target.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false)) return d;
                t = GameObject.MemberwiseCloneMethod.Invoke(target, null);
                foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    object v = f.GetValue(target);
                    if (v is Delegate inner) f.SetValue(t, Copy(inner, map));
                    else if (v != null && map.TryGetValue(v, out object nv)) f.SetValue(t, nv);
                }
            }
            return Delegate.CreateDelegate(d.GetType(), t, d.Method);
        }

        protected void AddCall(Delegate call)
        {
            if (call != null) m_Calls.Add(call);
        }

        protected void RemoveCall(Delegate call)
        {
            m_Calls.RemoveAll(d => d.Equals(call));
            m_EngineCalls.RemoveAll(d => d.Equals(call));
        }

        internal void AddEngineCall(Delegate call) { m_EngineCalls.Add(call); }

        /// <summary>The listeners as they are when Invoke starts; ones added meanwhile wait for the next Invoke.</summary>
        protected Delegate[] Calls()
        {
            Delegate[] calls = new Delegate[m_Calls.Count + m_EngineCalls.Count];
            m_Calls.CopyTo(calls, 0);
            m_EngineCalls.CopyTo(calls, m_Calls.Count);
            return calls;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }

        public void Invoke()
        {
            foreach (Delegate d in Calls()) ((UnityAction)d)();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }

        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }

        internal void AddEngineListener(UnityAction<T0> call) { AddEngineCall(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Calls()) ((UnityAction<T0>)d)(arg0);
        }
    }
}
