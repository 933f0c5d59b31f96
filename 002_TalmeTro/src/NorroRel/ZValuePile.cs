using System.Collections.Generic;

namespace NorroRel
{
    /// <summary>
    /// A stack of values, each pushed by an owner; an owner pops its own value wherever it lies.
    /// </summary>
    public class ZValuePile<T>
    {
        private readonly List<KeyValuePair<object, T>> _entries = new List<KeyValuePair<object, T>>();

        public T topValue { get { return _entries[_entries.Count - 1].Value; } }
        public T curValue { get { return topValue; } }

        /// <summary>
        /// From the bottom to the top.
        /// </summary>
        public IEnumerable<T> values
        {
            get
            {
                foreach (KeyValuePair<object, T> it in _entries)
                {
                    yield return it.Value;
                }
            }
        }

        public void Push(object owner, T value)
        {
            _entries.Add(new KeyValuePair<object, T>(owner, value));
        }

        /// <summary>
        /// Removes the top-most value of the owner and returns it (default when the owner has none).
        /// </summary>
        public T Pop(object owner)
        {
            int index = FindIndex(owner);
            T value = default(T);
            if (index >= 0)
            {
                value = _entries[index].Value;
                _entries.RemoveAt(index);
            }
            return value;
        }

        /// <summary>
        /// The top-most value of the owner, or default.
        /// </summary>
        public T Find(object owner)
        {
            int index = FindIndex(owner);
            return index >= 0 ? _entries[index].Value : default(T);
        }

        private int FindIndex(object owner)
        {
            return _entries.FindLastIndex(xIt => Equals(xIt.Key, owner));
        }
    }
}
