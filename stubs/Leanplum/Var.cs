// Stand-in for LeanplumSDK.Var / Var<T>: remote variables. No server values arrive, so each
// variable holds the default it was defined with, unless Var.SetServerValue(name, value) (a test's
// own call, or the LEANPLUM_VARIABLES setting at Start) stands for the value Leanplum's server sent
// (null: none).
using System;
using System.Collections.Generic;

namespace LeanplumSDK
{
    public abstract class Var
    {
        private static readonly Dictionary<string, Var> sz_Defined = new Dictionary<string, Var>();
        internal static readonly Dictionary<string, object> sz_ServerValues = new Dictionary<string, object>();

        public static void SetServerValue(string name, object value)
        {
            if (value == null)
            {
                sz_ServerValues.Remove(name);
            }
            else
            {
                sz_ServerValues[name] = value;
            }
        }

        public string Name { get; private set; }

        protected Var(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Defining a name again returns the variable already defined; a different type for the
        /// same name throws ArgumentException.
        /// </summary>
        public static Var<T> Define<T>(string name, T defaultValue)
        {
            Var existing;
            if (sz_Defined.TryGetValue(name, out existing))
            {
                Var<T> typed = existing as Var<T>;
                if (typed == null)
                {
                    throw new ArgumentException("Leanplum variable " + name + " is already defined with another type.");
                }
                return typed;
            }
            Var<T> variable = new Var<T>(name, defaultValue);
            sz_Defined.Add(name, variable);
            return variable;
        }
    }

    public class Var<T> : Var
    {
        private readonly T m_DefaultValue;

        public T Value
        {
            get
            {
                object value;
                return sz_ServerValues.TryGetValue(Name, out value) ? (T)Convert.ChangeType(value, typeof(T)) : m_DefaultValue;
            }
        }

        internal Var(string name, T defaultValue) : base(name)
        {
            m_DefaultValue = defaultValue;
        }

        public static implicit operator T(Var<T> variable)
        {
            return variable.Value;
        }
    }
}
