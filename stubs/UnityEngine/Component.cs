// Stand-in for the Unity engine: Component, Behaviour (enabled, with OnEnable/OnDisable) and
// MonoBehaviour (coroutines).
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectValue;

        internal override Object NameHolder { get { return gameObjectValue; } }

        public GameObject gameObject { get { return gameObjectValue; } }

        public Transform transform { get { return gameObjectValue.transform; } }

        public T GetComponent<T>() { return gameObjectValue.GetComponent<T>(); }

        public T[] GetComponents<T>() { return gameObjectValue.GetComponents<T>(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObjectValue.GetComponentInChildren<T>(includeInactive); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObjectValue.GetComponentsInChildren<T>(includeInactive); }

        public T GetComponentInParent<T>()
        {
            // Each ancestor is checked whether its object is active or not, unlike Unity, whose
            // default skips components on inactive objects.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;
        /// <summary>Awake has run.</summary>
        internal bool awoken;
        /// <summary>OnEnable was sent and OnDisable not yet.</summary>
        internal bool live;
        internal bool started;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (!awoken || !gameObject.activeInHierarchy) return;
                if (value) Engine.Enable(this);
                else Engine.Disable(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.Run(routine, this);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.coroutines.ForEach(c => { if (c.owner == this && c.routine == routine) c.done = true; });
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        public void StopAllCoroutines()
        {
            Engine.coroutines.ForEach(c => { if (c.owner == this) c.done = true; });
        }
    }
}
