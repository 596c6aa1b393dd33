// Stand-in for UnityEngine (engine core): Component, Behaviour and MonoBehaviour. Messages
// (Awake, OnEnable, Start, Update, ...) are found by name on the type chain, public or not, and
// sent by Engine; MonoBehaviour runs coroutines (see Coroutines.cs).
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject != null ? m_GameObject.m_Transform : null; }
        }

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        internal override string GetName() { return m_GameObject != null ? m_GameObject.name : null; }
        internal override void SetName(string value) { if (m_GameObject != null) { m_GameObject.name = value; } }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return m_GameObject.GetComponent(type);
        }

        public T GetComponentInChildren<T>()
        {
            return m_GameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponents<T>()
        {
            return m_GameObject.GetComponents<T>();
        }
    }

    public class Behaviour : Component
    {
        private bool m_Enabled = true;
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_OnEnableCalled;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (m_GameObject == null || m_Destroyed || !m_Awoken)
                {
                    return;
                }
                if (value && m_GameObject.m_WasActive)
                {
                    Engine.Enable(this);
                }
                else if (!value)
                {
                    Engine.Disable(this);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            // Follows whether OnEnable has been sent and the object is not destroyed, while Unity
            // derives it from enabled and activeInHierarchy.
            get { return m_OnEnableCalled && !m_Destroyed; }
        }

        internal bool EnabledField
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            return Coroutines.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo method = null;
            for (Type t = GetType(); t != null && method == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == methodName && m.GetParameters().Length <= 1 && typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
                    {
                        method = m;
                        break;
                    }
                }
            }
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = method.GetParameters().Length == 1 ? new object[] { value } : new object[0];
            IEnumerator routine = (IEnumerator)method.Invoke(this, args);
            return Coroutines.Start(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Coroutines.Stop(this, c => ReferenceEquals(c.m_Routine, routine));
        }

        public void StopCoroutine(Coroutine routine)
        {
            Coroutines.Stop(this, c => ReferenceEquals(c, routine));
        }

        public void StopCoroutine(string methodName)
        {
            Coroutines.Stop(this, c => c.m_MethodName == methodName);
        }

        public void StopAllCoroutines()
        {
            Coroutines.Stop(this, c => true);
        }
    }
}
