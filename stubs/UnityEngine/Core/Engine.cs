// Stand-in for the Unity engine's player loop: object registry, messages (Awake, OnEnable, Start,
// Update, ...), activation, destruction, coroutines and Invoke, written plainly; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour target, string method, float time, int frame)> s_Invokes = new List<(MonoBehaviour, string, float, int)>();
        static readonly List<(Object obj, float time)> s_Destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int s_Frame;

        #region Registry

        internal static void Register(GameObject go) => s_GameObjects.Add(go);

        internal static IEnumerable<GameObject> AllGameObjects() => s_GameObjects.Where(go => !go.m_Destroyed).ToList();

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (var go in AllGameObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.m_Components.ToList())
                {
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
                }
            }
        }

        static List<Component> LiveComponents() => s_GameObjects.Where(go => go.activeInHierarchy)
            .SelectMany(go => go.m_Components).ToList();

        /// <summary>Ends every object at once (the host's reset and scene loading).</summary>
        internal static void Clear(bool assetsToo)
        {
            foreach (var go in s_GameObjects.Where(g => g.transform.parent == null && (assetsToo || !g.IsAsset)).ToList())
            {
                DestroyGameObject(go);
            }
            if (assetsToo)
            {
                s_GameObjects.Clear();
                s_Coroutines.Clear();
                s_Invokes.Clear();
                s_Destroys.Clear();
            }
        }

        #endregion

        #region Messages

        static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (s_Methods.TryGetValue((type, name, args), out var found)) return found;
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args && !m.IsGenericMethod);
                if (found != null) break;
            }
            s_Methods[(type, name, args)] = found;
            return found;
        }

        internal static bool HasMethod(Object target, string name, int args = 0) => FindMethod(target.GetType(), name, args) != null;

        /// <summary>Calls a message method by name, logging what it throws as the engine does.</summary>
        internal static object Send(Object target, string name, params object[] args)
        {
            var method = FindMethod(target.GetType(), name, args.Length);
            if (method == null) return null;
            try
            {
                object result = method.Invoke(target, args);
                // An IEnumerator returned by any message is run as a coroutine in this stub,
                // unlike Unity, which allows this only for some messages such as Start and reports
                // an error for Awake or Update.
                if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void SendToAsset(Object asset, string name) => Send(asset, name);

        /// <summary>Sends a message to every live component of a game object (physics contacts).</summary>
        internal static void SendToObject(GameObject go, string name, object arg)
        {
            foreach (var c in go.m_Components.ToList())
            {
                if (!c.m_Destroyed && c.m_Awakened) Send(c, name, arg);
            }
        }

        #endregion

        #region Activation

        /// <summary>Awake, then OnEnable, for a component whose object is active.</summary>
        internal static void Awaken(Component c)
        {
            if (c.m_Destroyed || !c.gameObject.activeInHierarchy) return;
            if (!c.m_Awakened)
            {
                c.m_Awakened = true;
                Send(c, "Awake");
            }
            if (!c.m_Destroyed && c.gameObject.activeInHierarchy && c.IsEnabledSelf && !c.m_EnabledCalled)
            {
                c.m_EnabledCalled = true;
                Send(c, "OnEnable");
            }
        }

        static void Disable(Component c)
        {
            if (!c.m_EnabledCalled) return;
            c.m_EnabledCalled = false;
            Send(c, "OnDisable");
        }

        /// <summary>Sends the activation messages to a hierarchy whose active state may have changed.</summary>
        internal static void UpdateActivation(GameObject go)
        {
            if (go.m_Destroyed) return;
            bool active = go.activeInHierarchy;
            if (active != go.m_WasActive)
            {
                go.m_WasActive = active;
                foreach (var c in go.m_Components.ToList())
                {
                    if (active) Awaken(c);
                    else
                    {
                        Disable(c);
                        if (c is MonoBehaviour mb) StopAllCoroutines(mb);
                    }
                }
            }
            foreach (var child in go.transform.m_Children.ToList()) UpdateActivation(child.gameObject);
        }

        internal static void UpdateEnabled(Behaviour b)
        {
            if (b.m_Destroyed || !b.m_Awakened || !b.gameObject.activeInHierarchy) return;
            if (b.m_Enabled && !b.m_EnabledCalled)
            {
                b.m_EnabledCalled = true;
                Send(b, "OnEnable");
            }
            else if (!b.m_Enabled)
            {
                Disable(b);
            }
        }

        #endregion

        #region Destruction

        internal static void ScheduleDestroy(Object obj, float t) => s_Destroys.Add((obj, Time.time + t));

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroyed) return;
            if (go.activeInHierarchy)
            {
                go.m_ActiveSelf = false;
                UpdateActivation(go);
            }
            DestroyTree(go);
            go.transform.m_Parent?.m_Children.Remove(go.transform);
            go.transform.m_Parent = null;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var child in go.transform.m_Children.ToList()) DestroyTree(child.gameObject);
            foreach (var c in go.m_Components.ToList())
            {
                if (c.m_Awakened) Send(c, "OnDestroy");
                Forget(c);
            }
            go.m_Destroyed = true;
            s_GameObjects.Remove(go);
        }

        internal static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed || c is Transform) return;
            Disable(c);
            if (c.m_Awakened) Send(c, "OnDestroy");
            Forget(c);
            c.gameObject.m_Components.Remove(c);
        }

        static void Forget(Component c)
        {
            c.m_Destroyed = true;
            s_Coroutines.RemoveAll(r => r.m_Owner == c);
            s_Invokes.RemoveAll(i => i.target == c);
        }

        #endregion

        #region Coroutines and Invoke

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                co.m_Done = true;
                return co;
            }
            s_Coroutines.Add(co);
            Resume(co);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in s_Coroutines.Where(c => c.m_Owner == owner && c.m_Stack.Count > 0 && c.m_Stack.Last() == routine).ToList())
            {
                StopCoroutine(co);
            }
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co == null) return;
            co.m_Done = true;
            s_Coroutines.Remove(co);
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (var co in s_Coroutines.Where(c => c.m_Owner == owner).ToList()) StopCoroutine(co);
        }

        /// <summary>Runs a coroutine on until its next yield, and records what it waits for.</summary>
        static void Resume(Coroutine co)
        {
            while (!co.m_Done)
            {
                var top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    StopCoroutine(co);
                    return;
                }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                    {
                        StopCoroutine(co);
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Wait = current;
                co.m_WaitFrame = s_Frame;
                co.m_WaitStart = Time.time;
                return;
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            switch (co.m_Wait)
            {
                case WaitForEndOfFrame _:
                    return endOfFrame;
                case WaitForSeconds w:
                    return !endOfFrame && co.m_WaitFrame < s_Frame && Time.time >= co.m_WaitStart + w.m_Seconds;
                case Coroutine other:
                    return !endOfFrame && other.m_Done;
                default:
                    return !endOfFrame && co.m_WaitFrame < s_Frame;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in s_Coroutines.ToList())
            {
                if (!co.m_Done && Ready(co, endOfFrame)) Resume(co);
            }
        }

        internal static void Invoke(MonoBehaviour target, string method, float time) => s_Invokes.Add((target, method, Time.time + time, s_Frame));

        internal static void CancelInvoke(MonoBehaviour target, string method) => s_Invokes.RemoveAll(i => i.target == target && (method == null || i.method == method));

        internal static bool IsInvoking(MonoBehaviour target, string method) => s_Invokes.Any(i => i.target == target && i.method == method);

        static void RunInvokes()
        {
            foreach (var invoke in s_Invokes.Where(i => i.time <= Time.time && i.frame < s_Frame).ToList())
            {
                if (!s_Invokes.Remove(invoke) || invoke.target.m_Destroyed) continue;
                Send(invoke.target, invoke.method);
            }
        }

        #endregion

        #region Loop

        static float s_FixedAccumulator;

        static void CallAll(string message)
        {
            foreach (var c in LiveComponents())
            {
                if (!c.m_Destroyed && c.m_Started && c.IsEnabledSelf && c.gameObject.activeInHierarchy) Send(c, message);
            }
        }

        static void RunStarts()
        {
            foreach (var c in LiveComponents())
            {
                if (c.m_Destroyed || c.m_Started || !c.m_Awakened || !c.IsEnabledSelf || !c.gameObject.activeInHierarchy) continue;
                c.m_Started = true;
                Send(c, "Start");
            }
        }

        /// <summary>One frame of the player loop.</summary>
        internal static void Step(float deltaTime)
        {
            s_Frame++;
            Time.s_FrameCount = s_Frame;
            Time.s_Time += deltaTime;
            Input.BeginFrame();
            RunStarts();
            s_FixedAccumulator += deltaTime;
            // This stub puts no cap on how many fixed steps one frame may run. Unity limits the
            // catch-up with Time.maximumDeltaTime, but here a long deltaTime runs FixedUpdate and
            // the physics step as many times as it covers.
            while (s_FixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                Time.s_DeltaTime = Time.fixedDeltaTime;
                CallAll("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
            }
            Time.s_DeltaTime = deltaTime;
            RunStarts();
            CallAll("Update");
            RunInvokes();
            RunCoroutines(false);
            CallAll("LateUpdate");
            RunCoroutines(true);
            foreach (var d in s_Destroys.Where(x => x.time <= Time.time).ToList())
            {
                s_Destroys.Remove(d);
                if (!Object.IsNull(d.obj)) d.obj.DestroyNow();
            }
            Input.EndFrame();
            SceneManagement.SceneManager.LoadPending();
        }

        #endregion
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_WaitFrame;
        internal float m_WaitStart;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }
    }
}
