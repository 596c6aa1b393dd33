// Stand-in for UnityEngine (engine core): GameObject, a named, tagged node that holds components,
// starting with its Transform. Activation runs Awake/OnEnable/OnDisable through Engine.
// Objects flagged as blank placeholders add a missing component on demand in GetComponent.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        private bool m_ActiveSelf = true;
        private string m_Tag = "Untagged";

        // Set while the object's components have had their activation (Awake/OnEnable) run.
        internal bool m_WasActive;
        // A prefab asset (Resources/AssetBundle) lives outside the scene and gets no messages.
        internal bool m_IsAsset;
        internal bool m_IsPlaceholder;
        internal bool m_DontDestroyOnLoad;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false, true)
        {
        }

        internal GameObject(string name, bool isAsset, bool withTransform)
        {
            this.name = name;
            m_IsAsset = isAsset;
            if (withTransform)
            {
                m_Transform = new Transform();
                m_Transform.m_GameObject = this;
                m_Components.Add(m_Transform);
            }
            if (!isAsset)
            {
                Engine.Register(this);
                m_WasActive = true;
            }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return m_Tag; }
            // Any string is taken as a tag here; Unity logs an error for a tag that is not defined
            // in the Tag Manager.
            set { m_Tag = value; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (m_IsAsset || m_Destroyed || !m_ActiveSelf)
                {
                    return false;
                }
                Transform parent = m_Transform != null ? m_Transform.m_Parent : null;
                return ReferenceEquals(parent, null) || parent.m_GameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            m_ActiveSelf = value;
            Engine.RefreshActivation(this);
        }

        internal void SetActiveSilently(bool value)
        {
            m_ActiveSelf = value;
        }

        /// <summary>
        /// An undefined tag just finds nothing and gives null here, where Unity throws a
        /// UnityException.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.m_Tag == tag && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return AddComponentInternal(componentType, m_IsPlaceholder ? 0 : -1);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            Component found = FindComponent(type);
            // On a placeholder object a missing component is added on demand; Unity's GetComponent
            // never adds one and gives null.
            if (ReferenceEquals(found, null) && m_IsPlaceholder)
            {
                found = Placeholders.AddOnDemand(this, type, 0);
            }
            return found;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T && !c.m_Destroyed)
                {
                    found.Add((T)(object)c);
                }
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T));
        }

        public Component GetComponentInChildren(Type type)
        {
            Component found = FindInChildren(this, type);
            // As in GetComponent, a placeholder object gets the missing component added instead of
            // null, which Unity never does.
            if (ReferenceEquals(found, null) && m_IsPlaceholder)
            {
                found = Placeholders.AddOnDemand(this, type, 0);
            }
            return found;
        }

        private static Component FindInChildren(GameObject go, Type type)
        {
            if (!go.activeInHierarchy && !go.m_IsAsset)
            {
                return null;
            }
            Component found = go.FindComponent(type);
            if (!ReferenceEquals(found, null))
            {
                return found;
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                found = FindInChildren(child.m_GameObject, type);
                if (!ReferenceEquals(found, null))
                {
                    return found;
                }
            }
            return null;
        }

        internal Component FindComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        // fillDepth < 0: a plain AddComponent; otherwise the new component's serialized fields get
        // blank placeholders (this object is a placeholder) before its Awake.
        internal Component AddComponentInternal(Type type, int fillDepth)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
            {
                Debug.LogError("AddComponent: cannot add " + type);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(m_Transform is RectTransform))
                {
                    return ReplaceTransformWithRect();
                }
                return m_Transform;
            }
            foreach (Type required in RequiredComponents(type))
            {
                if (ReferenceEquals(FindComponent(required), null))
                {
                    AddComponentInternal(required, fillDepth);
                }
            }
            // Nothing checks DisallowMultipleComponent here, so a second such component is added
            // where Unity refuses it.
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (fillDepth >= 0)
            {
                Placeholders.Fill(c, fillDepth);
            }
            Behaviour b = c as Behaviour;
            if (b != null && !m_IsAsset)
            {
                Engine.Register(b);
                if (m_WasActive)
                {
                    Engine.Activate(b);
                }
            }
            return c;
        }

        internal static List<Type> RequiredComponents(Type type)
        {
            List<Type> result = new List<Type>();
            foreach (object attr in type.GetCustomAttributes(true))
            {
                if (attr.GetType().Name != "RequireComponent")
                {
                    continue;
                }
                foreach (var f in attr.GetType().GetFields())
                {
                    Type t = f.GetValue(attr) as Type;
                    if (t != null && !t.IsAbstract && !t.IsInterface && typeof(Component).IsAssignableFrom(t))
                    {
                        result.Add(t);
                    }
                }
                foreach (var p in attr.GetType().GetProperties())
                {
                    if (p.PropertyType == typeof(Type) && p.GetIndexParameters().Length == 0)
                    {
                        Type t = p.GetValue(attr) as Type;
                        if (t != null && !t.IsAbstract && !t.IsInterface && typeof(Component).IsAssignableFrom(t) && !result.Contains(t))
                        {
                            result.Add(t);
                        }
                    }
                }
            }
            return result;
        }

        internal RectTransform ReplaceTransformWithRect()
        {
            Transform old = m_Transform;
            RectTransform rt = new RectTransform();
            rt.m_GameObject = this;
            rt.TakeOver(old);
            m_Components[m_Components.IndexOf(old)] = rt;
            m_Transform = rt;
            old.m_Destroyed = true;
            return rt;
        }
    }
}
