// Stand-in for UnityEngine (engine core): the player loop behind StandIn. It keeps the scene's
// GameObjects and Behaviours, sends messages by name (found by reflection on the type chain,
// public or not, the most derived declaration first), runs activation, deferred destroys,
// pending async operations and level loads, and one frame at a time.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        /// <summary>
        /// Time advances by exactly this step each frame, so deltaTime is always 1/30 second here;
        /// in Unity it follows the real time each frame took.
        /// </summary>
        internal const float FrameStep = 1f / 30f;

        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
        private static readonly List<Behaviour> s_PendingStart = new List<Behaviour>();
        private static readonly List<Object> s_PendingDestroy = new List<Object>();
        private static readonly List<AsyncOperation> s_PendingOps = new List<AsyncOperation>();
        private static readonly Dictionary<string, MethodInfo> s_Messages = new Dictionary<string, MethodInfo>();
        private static string s_PendingLevel;

        internal static int FrameCount;
        internal static double Time;
        internal static float DeltaTime;

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return s_Objects.ToArray();
        }

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
        }

        internal static void Register(Behaviour b)
        {
            s_Behaviours.Add(b);
        }

        internal static void Register(AsyncOperation op)
        {
            op.m_StartFrame = FrameCount;
            s_PendingOps.Add(op);
        }

        // ---- messages ----

        private static MethodInfo FindMessage(Type type, string name, int paramCount)
        {
            string key = type.AssemblyQualifiedName + ":" + name;
            MethodInfo found;
            if (s_Messages.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == paramCount && !m.IsGenericMethodDefinition)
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
            s_Messages[key] = found;
            return found;
        }

        internal static void Send(Behaviour target, string message)
        {
            MethodInfo m = FindMessage(target.GetType(), message, 0);
            if (m != null)
            {
                Invoke(target, m, null);
            }
        }

        internal static void Send(Behaviour target, string message, bool value)
        {
            MethodInfo m = FindMessage(target.GetType(), message, 1);
            if (m != null && m.GetParameters()[0].ParameterType == typeof(bool))
            {
                Invoke(target, m, new object[] { value });
            }
        }

        private static void Invoke(Behaviour target, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        // ---- activation ----

        // Brings a component's state in line with its now active GameObject: Awake once, then
        // OnEnable if enabled.
        internal static void Activate(Behaviour b)
        {
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Send(b, "Awake");
            }
            if (b.m_Destroyed || b.m_GameObject == null || !b.m_GameObject.m_WasActive)
            {
                return;
            }
            Enable(b);
        }

        internal static void Enable(Behaviour b)
        {
            if (b.m_OnEnableCalled || !b.EnabledField || b.m_Destroyed)
            {
                return;
            }
            b.m_OnEnableCalled = true;
            Send(b, "OnEnable");
            if (!b.m_Started && !s_PendingStart.Contains(b))
            {
                s_PendingStart.Add(b);
            }
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.m_OnEnableCalled)
            {
                return;
            }
            b.m_OnEnableCalled = false;
            Send(b, "OnDisable");
        }

        // Runs Awake/OnEnable or OnDisable on every object under go whose activeInHierarchy
        // changed (after SetActive, SetParent or creation).
        internal static void RefreshActivation(GameObject go)
        {
            if (go.m_IsAsset || go.m_Destroyed)
            {
                return;
            }
            bool active = go.activeInHierarchy;
            if (active && !go.m_WasActive)
            {
                go.m_WasActive = true;
                foreach (Component c in go.m_Components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b != null && !b.m_Destroyed && go.m_WasActive)
                    {
                        Activate(b);
                    }
                }
            }
            else if (!active && go.m_WasActive)
            {
                go.m_WasActive = false;
                foreach (Component c in go.m_Components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b != null)
                    {
                        Disable(b);
                        if (b is MonoBehaviour)
                        {
                            Coroutines.StopAll((MonoBehaviour)b);
                        }
                    }
                }
            }
            if (go.m_Transform == null)
            {
                return;
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                RefreshActivation(child.m_GameObject);
            }
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj)
        {
            if (!s_PendingDestroy.Contains(obj))
            {
                s_PendingDestroy.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyGameObject(go, true);
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the transform component is not allowed.");
                    return;
                }
                DestroyComponent(c);
                c.m_GameObject.m_Components.Remove(c);
                return;
            }
            obj.m_Destroyed = true;
        }

        private static void DestroyGameObject(GameObject go, bool detach)
        {
            if (go.m_Destroyed)
            {
                return;
            }
            if (go.m_WasActive)
            {
                go.m_WasActive = false;
                foreach (Component c in go.m_Components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b != null)
                    {
                        Disable(b);
                    }
                }
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is Transform))
                {
                    DestroyComponent(c);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                DestroyGameObject(child.m_GameObject, false);
            }
            go.m_Transform.m_Destroyed = true;
            go.m_Destroyed = true;
            if (detach && !ReferenceEquals(go.m_Transform.m_Parent, null))
            {
                go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
            }
            s_Objects.Remove(go);
        }

        private static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed)
            {
                return;
            }
            Behaviour b = c as Behaviour;
            if (b != null)
            {
                Disable(b);
                if (b is MonoBehaviour)
                {
                    Coroutines.StopAll((MonoBehaviour)b);
                }
                if (b.m_Awoken)
                {
                    Send(b, "OnDestroy");
                }
                s_Behaviours.Remove(b);
                s_PendingStart.Remove(b);
            }
            c.m_Destroyed = true;
        }

        private static void ProcessDestroys()
        {
            while (s_PendingDestroy.Count > 0)
            {
                Object[] batch = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (Object obj in batch)
                {
                    DestroyNow(obj);
                }
            }
        }

        // ---- levels ----

        internal static void QueueLevel(string name)
        {
            s_PendingLevel = name;
        }

        internal static void LoadLevelNow(string name)
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && ReferenceEquals(go.m_Transform.m_Parent, null) && !go.m_DontDestroyOnLoad)
                {
                    DestroyNow(go);
                }
            }
            StandIn.RaiseLevelLoaded(name);
        }

        // ---- the frame ----

        internal static void RunFrame()
        {
            FrameCount++;
            DeltaTime = FrameStep;
            Time += FrameStep;
            Input.BeginFrame();

            foreach (AsyncOperation op in s_PendingOps.ToArray())
            {
                // An async operation completes on the first frame after it was registered, however
                // much work it stands for; in Unity it stays pending until its load has actually
                // finished.
                if (op.m_StartFrame < FrameCount)
                {
                    s_PendingOps.Remove(op);
                    op.Complete();
                }
            }

            Behaviour[] starting = s_PendingStart.ToArray();
            s_PendingStart.Clear();
            foreach (Behaviour b in starting)
            {
                if (!b.m_Started && !b.m_Destroyed && b.m_OnEnableCalled)
                {
                    b.m_Started = true;
                    Send(b, "Start");
                }
            }

            // This frame loop sends no FixedUpdate or OnGUI messages, unlike Unity's player loop.
            foreach (Behaviour b in s_Behaviours.ToArray())
            {
                if (b.m_Started && b.m_OnEnableCalled && !b.m_Destroyed)
                {
                    Send(b, "Update");
                }
            }

            Coroutines.Run();

            foreach (Behaviour b in s_Behaviours.ToArray())
            {
                if (b.m_Started && b.m_OnEnableCalled && !b.m_Destroyed)
                {
                    Send(b, "LateUpdate");
                }
            }

            ProcessDestroys();
            if (s_PendingLevel != null)
            {
                string level = s_PendingLevel;
                s_PendingLevel = null;
                LoadLevelNow(level);
                ProcessDestroys();
            }
        }

        // Sends an application message to the behaviours of active objects.
        internal static void Broadcast(string message, bool? value)
        {
            foreach (Behaviour b in s_Behaviours.ToArray())
            {
                if (b.m_Destroyed || !b.m_Awoken || b.m_GameObject == null || !b.m_GameObject.activeInHierarchy)
                {
                    continue;
                }
                if (value.HasValue)
                {
                    Send(b, message, value.Value);
                }
                else
                {
                    Send(b, message);
                }
            }
        }

        internal static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && ReferenceEquals(go.m_Transform.m_Parent, null))
                {
                    DestroyNow(go);
                }
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_PendingStart.Clear();
            s_PendingDestroy.Clear();
            s_PendingOps.Clear();
            s_PendingLevel = null;
            Coroutines.Clear();
            FrameCount = 0;
            Time = 0;
            DeltaTime = 0f;
        }
    }
}
