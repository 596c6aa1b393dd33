// Stand-in for UnityEngine (engine core): Object, the base of every engine object. A destroyed
// Object compares equal to null ("fake null"); Destroy is deferred to the end of the frame;
// Instantiate clones a GameObject hierarchy with its serialized state (see Cloner.cs).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string m_Name;
        internal bool m_Destroyed;

        public Object()
        {
        }

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return m_Name; }
        internal virtual void SetName(string value) { m_Name = value; }

        public static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            Engine.QueueDestroy(obj);
        }

        /// <summary>
        /// This flags the GameObject of any object passed, even one under a parent, while Unity
        /// applies it only to root GameObjects (or their components) and warns otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (go != null)
            {
                go.m_DontDestroyOnLoad = true;
            }
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (go is T)
                {
                    found.Add((T)(Object)go);
                    continue;
                }
                foreach (Component c in go.m_Components)
                {
                    if (c is T && !c.m_Destroyed)
                    {
                        found.Add((T)(Object)c);
                    }
                }
            }
            return found.ToArray();
        }

        public static Object Instantiate(Object original)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            return Cloner.Clone(original);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null) || x.m_Destroyed;
            bool yNull = ReferenceEquals(y, null) || y.m_Destroyed;
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return exists != null;
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return this == (Object)other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return (name ?? "") + " (" + GetType().FullName + ")";
        }
    }
}
