// Stand-in for the Unity engine's events (UnityEngine.Events): the calls set in the inspector
// (persistent calls: a target object and a method name, serialized, so a copy of the event calls
// the copied target) and the listeners added at run time. Invoke runs the persistent calls first;
// RemoveAllListeners clears only the run-time listeners, as in Unity. EngineHost adds persistent
// calls for the host.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    internal class PersistentCall
    {
        [SerializeField] internal Object m_Target;
        [SerializeField] internal string m_MethodName;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] internal List<UnityAction> calls = new List<UnityAction>();

        public void RemoveAllListeners() { calls.Clear(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { calls.Add(call); }

        public void Invoke()
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                // As in Unity, a destroyed target is skipped.
                if (call.m_Target != null) ((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), call.m_Target, call.m_MethodName))();
            }
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }
}
