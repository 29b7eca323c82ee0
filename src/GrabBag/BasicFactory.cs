/*
 * Maps keys to creation delegates so each request yields a new product: Register binds a key to
 * the generic Creator for one concrete type, and Create looks up that key and invokes the stored
 * delegate.
 */
using System;
using System.Collections.Generic;

namespace ALDARO.GrabBag
{
    public class BasicFactory<KeyType, AbstractProduct>
    {
        delegate AbstractProduct CreateFunctor();

        AbstractProduct Creator<ConcreteProduct>() where ConcreteProduct : AbstractProduct, new()
        {
            return new ConcreteProduct();
        }

        public void Register<ConcreteProduct>(KeyType key) where ConcreteProduct : AbstractProduct, new()
        {
            // Dictionary.Add throws ArgumentException on an existing key, so each key can be
            // registered only once.
            CreateFunctors.Add(key, Creator<ConcreteProduct>);
        }

        protected AbstractProduct Create(KeyType key)
        {
            if (!CreateFunctors.ContainsKey(key))
            {
                // An unknown key fails here with the key in the message, so callers that cannot
                // accept an exception check IsRegistered first.
                throw new System.InvalidOperationException("Factory does not contain: " + key);
            }
            return CreateFunctors[key]();
        }

        public bool IsRegistered(KeyType key)
        {
            return CreateFunctors.ContainsKey(key);
        }

        Dictionary<KeyType, CreateFunctor> CreateFunctors = new Dictionary<KeyType, CreateFunctor>();
    }
}
