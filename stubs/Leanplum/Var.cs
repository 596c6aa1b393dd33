// Stand-in for LeanplumSDK.Var / Var<T>: remote variables. No server values arrive, so each
// variable holds the default it was defined with.
using System;
using System.Collections.Generic;

namespace LeanplumSDK
{
    public abstract class Var
    {
        private static readonly Dictionary<string, Var> sz_Defined = new Dictionary<string, Var>();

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
        public T Value { get; private set; }

        internal Var(string name, T defaultValue) : base(name)
        {
            Value = defaultValue;
        }

        public static implicit operator T(Var<T> variable)
        {
            return variable.Value;
        }
    }
}
