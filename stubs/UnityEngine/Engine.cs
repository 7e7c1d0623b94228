// Stand-in for the Unity engine's player loop: the scene's objects, engine messages found by name
// like Unity does, activation, destruction at the end of the frame, coroutines and the frame itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly IEnumerator routine;
        internal readonly MonoBehaviour owner;
        internal bool done;
        internal Coroutine waitingOn;
        internal int resumeFrame;
        internal double resumeTime;
        internal bool atEndOfFrame;

        internal Coroutine(IEnumerator routine, MonoBehaviour owner)
        {
            this.routine = routine;
            this.owner = owner;
        }
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int buildingAssets;
        internal static int frame;
        internal static double time;
        internal static bool inFrame;
        private static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();

        internal static List<GameObject> SceneObjects()
        {
            sceneObjects.RemoveAll(go => go.destroyed);
            return new List<GameObject>(sceneObjects);
        }

        // ---------------------------------------------------------------- messages

        /// <summary>The most derived declaration of the message wins, whatever its access.</summary>
        private static MethodInfo FindMessage(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (messages.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
            }
            return messages[key] = found;
        }

        internal static void Send(Behaviour target, string name, params object[] args)
        {
            if (!(target is MonoBehaviour mb)) return;
            MethodInfo method = FindMessage(target.GetType(), name, args.Length);
            if (method == null) return;
            object result;
            try
            {
                result = method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            if (result is IEnumerator routine) mb.StartCoroutine(routine);
        }

        internal static bool IsLive(Behaviour b)
        {
            return !b.destroyed && b.enabledValue && b.gameObject.activeInHierarchy;
        }

        /// <summary>Every enabled behaviour on an active object, in the order the objects were made.</summary>
        internal static List<Behaviour> LiveBehaviours()
        {
            var list = new List<Behaviour>();
            foreach (GameObject go in SceneObjects())
            {
                if (go.activeInHierarchy) list.AddRange(go.components.OfType<Behaviour>().Where(b => b.enabledValue && b.awoken));
            }
            return list;
        }

        internal static void Broadcast(string name, params object[] args)
        {
            foreach (Behaviour b in LiveBehaviours())
            {
                if (IsLive(b)) Send(b, name, args);
            }
        }

        // ---------------------------------------------------------------- activation

        internal static void Wake(Component component)
        {
            if (!(component is Behaviour b) || b.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (!b.live && IsLive(b)) Enable(b);
        }

        internal static void Enable(Behaviour b)
        {
            b.live = true;
            Send(b, "OnEnable");
        }

        internal static void Disable(Behaviour b)
        {
            b.live = false;
            Send(b, "OnDisable");
        }

        /// <summary>Sends the activation messages when whether go is active in the hierarchy changed from was.</summary>
        internal static void ActivationChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (!was && now) Activate(go);
            else if (was && !now) Deactivate(go);
        }

        /// <summary>Sends Awake and OnEnable through an object that has just become active in the hierarchy.</summary>
        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (go.activeInHierarchy) Wake(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
            }
        }

        /// <summary>Sends OnDisable through an object that is no longer active, and stops its coroutines.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray())
            {
                if (b.live) Disable(b);
                if (b is MonoBehaviour mb) mb.StopAllCoroutines();
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                if (go.activeInHierarchy) Deactivate(go);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                go.transform.SetParentQuiet(null, false);
                go.destroyed = true;
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.live) Disable(b);
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                if (mb.awoken) Send(mb, "OnDestroy");
            }
            c.destroyed = true;
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine Run(IEnumerator routine, MonoBehaviour owner)
        {
            var co = new Coroutine(routine, owner);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        /// <summary>Runs the coroutine to its next yield and reads what it waits for.</summary>
        private static void Step(Coroutine co)
        {
            co.waitingOn = null;
            co.atEndOfFrame = false;
            co.resumeFrame = frame + 1;
            co.resumeTime = 0;
            if (co.done || !co.routine.MoveNext())
            {
                Finish(co);
                return;
            }
            switch (co.routine.Current)
            {
                case WaitForSeconds wait:
                    co.resumeTime = time + wait.seconds;
                    break;
                case WaitForEndOfFrame _:
                    co.atEndOfFrame = true;
                    if (inFrame) co.resumeFrame = frame;
                    break;
                case Coroutine other:
                    co.waitingOn = other;
                    break;
                case IEnumerator nested:
                    co.waitingOn = Run(nested, co.owner);
                    break;
            }
            if (co.waitingOn != null && co.waitingOn.done) Step(co);
        }

        private static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
            foreach (Coroutine parent in coroutines.Where(c => c.waitingOn == co).ToArray()) Step(parent);
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.waitingOn != null || co.atEndOfFrame != endOfFrame) continue;
                if (co.resumeFrame <= frame && time + 1e-4 >= co.resumeTime) Step(co);
            }
        }

        // ---------------------------------------------------------------- the frame

        internal static void Frame(float deltaTime)
        {
            frame++;
            time += deltaTime;
            Time.deltaTimeValue = deltaTime;
            inFrame = true;
            try
            {
                foreach (Behaviour b in LiveBehaviours())
                {
                    if (!b.started && IsLive(b))
                    {
                        b.started = true;
                        Send(b, "Start");
                    }
                }
                foreach (Behaviour b in LiveBehaviours())
                {
                    if (b.started && IsLive(b)) Send(b, "Update");
                }
                ResumeCoroutines(false);
                foreach (Behaviour b in LiveBehaviours())
                {
                    if (b.started && IsLive(b)) Send(b, "LateUpdate");
                }
                ResumeCoroutines(true);
            }
            finally
            {
                inFrame = false;
                Input.EndFrame();
                FlushDestroyed();
            }
        }

        internal static void FlushDestroyed()
        {
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
        }
    }
}
