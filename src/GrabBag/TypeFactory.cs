/*
 * Resolves type-name strings to types, keys each by its short name, and builds instances through
 * the parameterless constructor; Register must run before the protected Create.
 */
using System;
using System.Collections.Generic;

namespace ALDARO.GrabBag
{
    /// <summary>
    /// Creates instances of registered types, looked up by their short type name.
    /// </summary>
    public class TypeFactory<ProductType> where ProductType : new()
    {
        private Dictionary<string, Type> Types = new Dictionary<string, Type>();

        public void Register(string[] types)
        {
            foreach (string typeName in types)
            {
                Type type = Type.GetType(typeName);
                if (type == null)
                    throw new InvalidOperationException("Type: " + typeName + " is not derived from: " + typeof(ProductType).FullName);

                // The key is the text after the last dot, so "Game.Cards.BasicModel" is stored as
                // "BasicModel"; a second name with the same tail makes Add throw.
                string[] parts = typeName.Split(new char[] { '.' });
                Types.Add(parts[parts.Length - 1], type);
            }
        }

        protected ProductType Create(string key)
        {
            return (ProductType)Types[key].GetConstructor(Type.EmptyTypes).Invoke(null);
        }
    }
}
