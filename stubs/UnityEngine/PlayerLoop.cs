// Stand-in for the Unity engine (UnityEngine): the player loop that the host drives (not Unity API):
// the world's objects, lifecycle messages by reflection, frames, coroutines, Invoke, deferred destroys,
// trigger checks, pause/resume/quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Holds the world's objects, components and coroutines in creation order and drives them.
    /// Reset empties the world. BeginScene and EndScene bracket scene building, so Awake and
    /// OnEnable wait until EndScene. Each Frame runs, in order, Start, gravity, Update, coroutine
    /// resumes, due Invokes, Animators, LateUpdate, trigger checks, end-of-frame coroutines and due
    /// destroys, and then drops destroyed entries from the lists. Messages are looked up by name
    /// through reflection and cached by type, name and parameter count; an exception they throw is
    /// logged and the loop goes on. After Quit, Frame does nothing.
    /// </summary>
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static HashSet<long> overlaps = new HashSet<long>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int invokeSeq;

        // True between BeginScene and EndScene: Awake and OnEnable wait.
        internal static bool building;
        internal static int frame;

        public static bool HasQuit { get; private set; }

        sealed class InvokeEntry
        {
            public MonoBehaviour target;
            public string name;
            public float time;
            public int seq;
        }

        // A fresh world: every object forgotten (and equal to null), time, input, Resources and
        // Application state reset, PlayerPrefs read again from its file.
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.isDestroyed = true;
            }
            foreach (Component c in components)
            {
                c.isDestroyed = true;
            }
            objects.Clear();
            components.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            overlaps.Clear();
            building = false;
            frame = 0;
            HasQuit = false;
            Time.Reset();
            Input.Reset();
            Resources.Reset();
            Application.Reset();
            PlayerPrefs.Reload();
        }

        public static void BeginScene()
        {
            building = true;
        }

        // Awake then OnEnable of each waiting component, in creation order, then the destroys asked for.
        public static void EndScene()
        {
            building = false;
            for (int i = 0; i < components.Count; i++)
            {
                Wake(components[i]);
            }
            FlushDestroys();
        }

        public static void Frame(float deltaTime)
        {
            if (HasQuit)
            {
                return;
            }
            frame++;
            Time.Advance(deltaTime);
            Input.BeginFrame();
            RunStarts();
            Physics.StepBodies();
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.started && Ticks(mb))
                {
                    Send(mb, "Update");
                }
            }
            StepCoroutines(false);
            RunInvokes();
            foreach (Component c in components.ToArray())
            {
                if (c is Animator a && !a.isDestroyed)
                {
                    a.Step();
                }
            }
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.started && Ticks(mb))
                {
                    Send(mb, "LateUpdate");
                }
            }
            // Trigger overlaps are checked after LateUpdate, unlike Unity, which sends
            // OnTriggerEnter during its physics step before Update.
            Physics.CheckTriggers(overlaps);
            StepCoroutines(true);
            FlushDestroys();
            objects.RemoveAll(go => go.isDestroyed);
            components.RemoveAll(c => c.isDestroyed);
            coroutines.RemoveAll(co => co.finished);
            Input.EndFrame();
        }

        public static void Pause()
        {
            SendToActive("OnApplicationPause", true);
        }

        public static void Resume()
        {
            SendToActive("OnApplicationPause", false);
        }

        public static void Quit()
        {
            if (HasQuit)
            {
                return;
            }
            HasQuit = true;
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.isDestroyed && mb.awoken && mb.gameObject.activeInHierarchy)
                {
                    Send(mb, "OnApplicationQuit");
                }
            }
        }

        static void SendToActive(string message, bool value)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (Ticks(mb))
                {
                    MethodInfo m = FindMethod(mb.GetType(), message, 1);
                    if (m != null)
                    {
                        Call(mb, m, new object[] { value });
                    }
                }
            }
        }

        static MonoBehaviour[] Behaviours()
        {
            return components.OfType<MonoBehaviour>().ToArray();
        }

        static bool Ticks(Behaviour b)
        {
            return !b.isDestroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in Behaviours())
                {
                    if (!mb.started && Ticks(mb))
                    {
                        mb.started = true;
                        any = true;
                        if (Send(mb, "Start") is IEnumerator routine)
                        {
                            StartCoroutine(mb, routine);
                        }
                    }
                }
                if (!any)
                {
                    break;
                }
            }
        }

        // ---- lifecycle ----

        internal static void Wake(Component c)
        {
            if (c.isDestroyed || c.gameObject.underConstruction || !c.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour mb)
                {
                    Send(mb, "Awake");
                }
            }
            if (c is Behaviour b && b.enabled && !b.enableDelivered && !b.isDestroyed && b.gameObject.activeInHierarchy)
            {
                Enable(b);
            }
        }

        static void Enable(Behaviour b)
        {
            b.enableDelivered = true;
            try
            {
                b.EngineEnable();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            if (b is MonoBehaviour mb)
            {
                Send(mb, "OnEnable");
            }
        }

        static void Disable(Behaviour b)
        {
            b.enableDelivered = false;
            try
            {
                b.EngineDisable();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            if (b is MonoBehaviour mb)
            {
                Send(mb, "OnDisable");
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.isDestroyed || !b.awoken || !b.gameObject.activeInHierarchy)
            {
                return;
            }
            if (b.enabled && !b.enableDelivered)
            {
                Enable(b);
            }
            else if (!b.enabled && b.enableDelivered)
            {
                Disable(b);
            }
        }

        // The subtree under root whose activeInHierarchy just changed: root and the descendants
        // that are active themselves all the way down from it.
        static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            Gather(root, list);
            return list;
        }

        static void Gather(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.children)
            {
                if (child.gameObject.activeSelfField)
                {
                    Gather(child.gameObject, list);
                }
            }
        }

        // Activation wakes (Awake once, OnEnable); deactivation sends OnDisable and stops coroutines.
        internal static void ActiveChanged(GameObject root, bool nowActive)
        {
            if (nowActive && building)
            {
                return;
            }
            foreach (GameObject go in Subtree(root))
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (nowActive)
                    {
                        Wake(c);
                    }
                    else
                    {
                        if (c is Behaviour b && b.enableDelivered)
                        {
                            Disable(b);
                        }
                        if (c is MonoBehaviour mb)
                        {
                            StopCoroutines(mb);
                        }
                    }
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj)
            {
                destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
            }
        }

        static void FlushDestroys()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                List<Object> due = destroys.Where(d => d.Value <= Time.time).Select(d => d.Key).ToList();
                if (due.Count == 0)
                {
                    break;
                }
                destroys.RemoveAll(d => d.Value <= Time.time);
                foreach (Object obj in due)
                {
                    DestroyNow(obj);
                }
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.isDestroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    ActiveChanged(go, false);
                }
                List<GameObject> all = new List<GameObject>();
                go.GetComponentsInChildren<Transform>(true).ToList().ForEach(t => all.Add(t.gameObject));
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        EndComponent(c);
                    }
                }
                go.transform.Detach();
                foreach (GameObject g in all)
                {
                    g.isDestroyed = true;
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.enableDelivered)
                {
                    Disable(b);
                }
                EndComponent(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.isDestroyed = true;
            }
        }

        static void EndComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                invokes.RemoveAll(e => e.target == mb);
                if (mb.awoken)
                {
                    Send(mb, "OnDestroy");
                }
            }
            c.isDestroyed = true;
        }

        // ---- messages ----

        // A method of the behaviour's class or its bases up to MonoBehaviour, of any access, with the
        // given number of parameters.
        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            var key = (type, name, parameterCount);
            if (methods.TryGetValue(key, out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            methods[key] = found;
            return found;
        }

        // Calls a game callback; an exception is printed as the engine does and the loop goes on.
        static object Call(MonoBehaviour target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        static object Send(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, 0);
            return m != null ? Call(mb, m, null) : null;
        }

        // SendMessage: every behaviour of the object that has the method (no parameters).
        internal static bool SendMessage(GameObject go, string name)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.isDestroyed)
                {
                    MethodInfo m = FindMethod(mb.GetType(), name, 0);
                    if (m != null)
                    {
                        received = true;
                        Call(mb, m, null);
                    }
                }
            }
            return received;
        }

        internal static void SendTrigger(Collider target, Collider other)
        {
            foreach (Component c in target.gameObject.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.isDestroyed && target.gameObject.activeInHierarchy)
                {
                    MethodInfo m = FindMethod(mb.GetType(), "OnTriggerEnter", 1);
                    if (m != null)
                    {
                        Call(mb, m, new object[] { other });
                    }
                }
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour target, string name, float delay)
        {
            if (FindMethod(target.GetType(), name, 0) == null)
            {
                Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            invokes.Add(new InvokeEntry { target = target, name = name, time = Time.time + delay, seq = ++invokeSeq });
        }

        internal static bool IsInvoking(MonoBehaviour target, string name)
        {
            return invokes.Any(e => e.target == target && e.name == name);
        }

        internal static void CancelInvoke(MonoBehaviour target, string name)
        {
            invokes.RemoveAll(e => e.target == target && (name == null || e.name == name));
        }

        static void RunInvokes()
        {
            List<InvokeEntry> due = invokes.Where(e => e.time <= Time.time).OrderBy(e => e.time).ThenBy(e => e.seq).ToList();
            foreach (InvokeEntry e in due)
            {
                if (invokes.Remove(e) && !e.target.isDestroyed)
                {
                    Call(e.target, FindMethod(e.target.GetType(), e.name, 0), null);
                }
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: the routine is null.");
                return null;
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.root = routine;
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine co)
        {
            co.finished = true;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == owner)
                {
                    co.finished = true;
                }
            }
        }

        // Resumes the routines whose wait is over: yield null (a later frame), a WWW that is done, a
        // finished Coroutine; at the end of the frame, those waiting for WaitForEndOfFrame.
        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.finished)
                {
                    continue;
                }
                object w = co.waitingFor;
                bool ready;
                if (endOfFrame || w is WaitForEndOfFrame)
                {
                    ready = endOfFrame && w is WaitForEndOfFrame;
                }
                else if (co.yieldFrame >= frame)
                {
                    ready = false;
                }
                else if (w is WWW www)
                {
                    ready = www.isDone;
                }
                else if (w is Coroutine other)
                {
                    ready = other.finished;
                }
                else
                {
                    ready = true;
                }
                if (ready)
                {
                    Advance(co);
                }
            }
        }

        static void Advance(Coroutine co)
        {
            while (!co.finished)
            {
                if (co.owner.isDestroyed)
                {
                    co.finished = true;
                    return;
                }
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.finished = true;
                    return;
                }
                if (co.finished)
                {
                    return;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        co.finished = true;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is WWW) && !(current is YieldInstruction))
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitingFor = current;
                co.yieldFrame = frame;
                return;
            }
        }
    }
}
