// Stand-in for UnityEngine (engine core): what Object.Instantiate does. A GameObject (or a
// component's GameObject) is cloned with its whole hierarchy and components; each component's
// serialized fields (public or [SerializeField], not [NonSerialized], on the whole type chain)
// are copied: engine objects inside the cloned hierarchy are re-pointed to their clones, others
// kept; [Serializable] plain classes are deep-copied; arrays and lists are copied. The root gets
// "(Clone)" added to its name; the clone's behaviours then get Awake/OnEnable as added ones do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

// The engine's rules follow [Serializable]/[NonSerialized], read here from the type metadata.
#pragma warning disable SYSLIB0050

namespace UnityEngine
{
    internal static class Serialization
    {
        /// <summary>
        /// Nested plain classes beyond this depth are not copied here and come out null, while
        /// Unity's serialization allows ten levels of nesting.
        /// </summary>
        private const int MaxDepth = 7;
        private static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

        // Serialized instance fields of type's chain, stopping at the core engine classes, whose
        // state is copied by hand.
        internal static List<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> result;
            if (s_Fields.TryGetValue(type, out result))
            {
                return result;
            }
            result = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && !IsCoreType(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0)
                    {
                        continue;
                    }
                    if (f.IsPublic || HasSerializeField(f))
                    {
                        result.Add(f);
                    }
                }
            }
            s_Fields[type] = result;
            return result;
        }

        private static bool IsCoreType(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(GameObject);
        }

        private static bool HasSerializeField(FieldInfo f)
        {
            foreach (object attr in f.GetCustomAttributes(false))
            {
                if (attr.GetType().FullName == "UnityEngine.SerializeField")
                {
                    return true;
                }
            }
            return false;
        }

        private static bool IsSerializableType(Type t)
        {
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        internal static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        internal static bool IsPlainSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && IsSerializableType(t) && t != typeof(object) && !typeof(Object).IsAssignableFrom(t)
                && !typeof(Delegate).IsAssignableFrom(t) && t != typeof(string) && !t.IsArray && !IsList(t)
                && !typeof(IDictionary).IsAssignableFrom(t);
        }

        internal static object NewPlain(Type t)
        {
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(t, true);
            }
            return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }

        // Copies the serialized fields of source onto target (same type).
        internal static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(source.GetType()))
            {
                bool ok;
                object value = CopyValue(f.GetValue(source), f.FieldType, map, depth, out ok);
                if (ok)
                {
                    f.SetValue(target, value);
                }
            }
        }

        // Whether the engine serializes a field of this declared type.
        private static bool IsSerializedType(Type t)
        {
            if (typeof(Object).IsAssignableFrom(t) || t == typeof(string) || t.IsPrimitive || t.IsEnum)
            {
                return true;
            }
            if (t.IsValueType)
            {
                return IsSerializableType(t) || (t.Namespace != null && t.Namespace.StartsWith("UnityEngine"));
            }
            if (t.IsArray)
            {
                Type element = t.GetElementType();
                return t.GetArrayRank() == 1 && !element.IsArray && !IsList(element) && IsSerializedType(element);
            }
            if (IsList(t))
            {
                Type element = t.GetGenericArguments()[0];
                return !element.IsArray && !IsList(element) && IsSerializedType(element);
            }
            return IsPlainSerializableClass(t);
        }

        // ok is false for a field the engine does not serialize (the clone keeps its own value).
        // As after the engine's deserialization, null strings, arrays, lists and plain classes
        // come out empty.
        private static object CopyValue(object value, Type declared, Dictionary<Object, Object> map, int depth, out bool ok)
        {
            ok = IsSerializedType(declared);
            if (!ok)
            {
                return null;
            }
            if (typeof(Object).IsAssignableFrom(declared))
            {
                Object o = value as Object;
                Object mapped;
                if (!ReferenceEquals(o, null) && map.TryGetValue(o, out mapped))
                {
                    return mapped;
                }
                return value;
            }
            if (declared == typeof(string))
            {
                return value ?? "";
            }
            if (declared.IsValueType)
            {
                return value;
            }
            bool unused;
            if (declared.IsArray)
            {
                Type element = declared.GetElementType();
                Array source = (Array)value ?? Array.CreateInstance(element, 0);
                Array copy = Array.CreateInstance(element, source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    copy.SetValue(CopyValue(source.GetValue(i), element, map, depth, out unused), i);
                }
                return copy;
            }
            if (IsList(declared))
            {
                Type element = declared.GetGenericArguments()[0];
                IList copy = (IList)Activator.CreateInstance(declared);
                if (value != null)
                {
                    foreach (object item in (IList)value)
                    {
                        copy.Add(CopyValue(item, element, map, depth, out unused));
                    }
                }
                return copy;
            }
            if (depth >= MaxDepth)
            {
                return null;
            }
            // The copy keeps the value's runtime type, even when that is a subclass; Unity,
            // without SerializeReference, serializes a plain class as its declared field type, so
            // a subclass instance would come back as the base type.
            object plain = NewPlain(value != null ? value.GetType() : declared);
            if (value != null)
            {
                CopyFields(value, plain, map, depth + 1);
            }
            return plain;
        }
    }

    internal static class Cloner
    {
        internal static Object Clone(Object original)
        {
            GameObject go = original as GameObject;
            Component component = original as Component;
            if (go == null && component != null)
            {
                go = component.gameObject;
            }
            if (go == null)
            {
                // A plain asset (texture, sprite, ...): a shallow copy.
                Object copy = (Object)CloneShallow(original);
                // A memberwise copy shares any reference-typed fields with the original, while
                // Unity's Instantiate gives an independent copy of the asset.
                copy.m_Destroyed = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneObject(go, null, map, pairs);
            root.name = go.name + "(Clone)";

            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                Serialization.CopyFields(pair.Key, pair.Value, map, 0);
            }

            Engine.RefreshActivation(root);
            return component != null ? map[component] : root;
        }

        private static object CloneShallow(object o)
        {
            MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            return memberwise.Invoke(o, null);
        }

        private static GameObject CloneObject(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject clone = new GameObject(source.name, false, false);
            // Messages wait until the whole hierarchy is filled in.
            clone.m_WasActive = false;
            clone.tag = source.tag;
            clone.m_IsPlaceholder = source.m_IsPlaceholder;
            if (!source.activeSelf)
            {
                clone.SetActiveSilently(false);
            }
            map[source] = clone;

            Transform t = source.m_Transform is RectTransform ? new RectTransform() : new Transform();
            t.m_GameObject = clone;
            clone.m_Transform = t;
            clone.m_Components.Add(t);
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            t.CopyValuesFrom(source.m_Transform);
            map[source.m_Transform] = t;

            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = clone;
                clone.m_Components.Add(copy);
                Behaviour b = copy as Behaviour;
                if (b != null)
                {
                    b.EnabledField = ((Behaviour)c).EnabledField;
                    Engine.Register(b);
                }
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }

            foreach (Transform child in source.m_Transform.m_Children)
            {
                if (!child.m_GameObject.m_Destroyed)
                {
                    CloneObject(child.m_GameObject, t, map, pairs);
                }
            }
            return clone;
        }

        private sealed class ReferenceComparer : IEqualityComparer<Object>
        {
            internal static readonly ReferenceComparer Instance = new ReferenceComparer();

            public bool Equals(Object x, Object y)
            {
                return ReferenceEquals(x, y);
            }

            public int GetHashCode(Object obj)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
            }
        }
    }
}
