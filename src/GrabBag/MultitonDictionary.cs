/*
 * Lazily creates one value per key with the supplied creator delegate and returns that same
 * instance on every later lookup of the key.
 */
using System.Collections.Generic;

namespace ALDARO.GrabBag
{
    public class MultitonDictionary<K, T> where T : new()
    {
        public delegate T Creator();

        public MultitonDictionary(Creator creator)
        {
            _creator = creator;
        }

        private Creator _creator;

        private Dictionary<K, T> _instances = new Dictionary<K, T>();

        public T this[K key]
        {
            get
            {
                T obj;

                // The lock covers both the lookup and the insert, so threads asking at once for a
                // new key share one created instance.
                lock (_instances)
                {
                    if(!_instances.TryGetValue(key, out obj))
                    {
                        obj = _creator();
                        _instances.Add(key, obj);
                    }
                }

                return obj;
            }
        }
    }
}
