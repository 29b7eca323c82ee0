/*
 * Holds named prototypes for each T in a static dictionary and returns a fresh copy of one by
 * calling Clone on the registered instance.
 */
using System;
using System.Collections.Generic;

namespace ALDARO.GrabBag
{
    internal static class PrototypeFactory<T> where T : IPrototype<T>
    {
        private static Dictionary<string, T> _prototypes = new Dictionary<string, T>();

        public static bool RegisterPrototype(string name, T prototype)
        {
            // Returns false instead of replacing an existing name or storing null.
            if (_prototypes.ContainsKey(name) || prototype == null)
                return false;
            _prototypes.Add(name, prototype);
            return true;
        }

        public static T GetProduct(string name)
        {
            T prototype;
            if (!_prototypes.TryGetValue(name, out prototype))
                throw new ArgumentException("Prototype not found: " + name);
            return prototype.Clone();
        }
    }
}
