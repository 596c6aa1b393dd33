// Stand-in for UnityEngine (engine core): AndroidJavaClass and AndroidJavaObject, a device
// stand-in with no Java behind it. Calls return default values, or what
// StandIn.SetAndroidValue(className, member, value) set for that class and method or field
// (a Func<object[], object> value is called with the call's arguments). A static field of type
// AndroidJavaObject (such as currentActivity) that nothing set is a blank AndroidJavaObject.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private readonly string m_ClassName;

        internal AndroidJavaObject(string className, bool unused)
        {
            m_ClassName = className;
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Lookup<object>(methodName, args);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return Lookup<ReturnType>(methodName, args);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            object value;
            if (!StandIn.s_AndroidValues.TryGetValue(m_ClassName + "." + fieldName, out value) && typeof(FieldType) == typeof(AndroidJavaObject))
            {
                return (FieldType)(object)new AndroidJavaObject(m_ClassName + "." + fieldName, false);
            }
            return Lookup<FieldType>(fieldName, new object[0]);
        }

        private T Lookup<T>(string member, object[] args)
        {
            object value;
            if (!StandIn.s_AndroidValues.TryGetValue(m_ClassName + "." + member, out value) || value == null)
            {
                return default(T);
            }
            Func<object[], object> func = value as Func<object[], object>;
            if (func != null)
            {
                value = func(args);
                if (value == null)
                {
                    return default(T);
                }
            }
            if (value is T)
            {
                return (T)value;
            }
            return (T)Convert.ChangeType(value, typeof(T));
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, false)
        {
        }
    }
}
