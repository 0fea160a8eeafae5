using System.Collections.Generic;

namespace TorvoNo
{
    /// <summary>
    /// A Dictionary behind a lock, so another thread may use it while the frame loop does.
    /// </summary>
    public class SafeDictionary<TKey, TValue>
    {
        private readonly Dictionary<TKey, TValue> _dictionary = new Dictionary<TKey, TValue>();
        private readonly object _lock = new object();

        /// <summary>
        /// Like Dictionary.Add, a key that is already there throws.
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            lock (_lock)
            {
                _dictionary.Add(key, value);
            }
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            lock (_lock)
            {
                return _dictionary.TryGetValue(key, out value);
            }
        }

        public bool Remove(TKey key)
        {
            lock (_lock)
            {
                return _dictionary.Remove(key);
            }
        }
    }
}
