using System;
using System.Collections.Generic;

namespace uiext.tableview {
    /// <summary>
    /// A lookup Unity can serialize: the pairs live in two parallel lists (a Dictionary field would not
    /// be saved), so they survive the inspector and Instantiate.
    /// </summary>
    [Serializable]
    public class TVSerializableDictionary<TKey, TValue> {
        public List<TKey> keys = new List<TKey>();
        public List<TValue> values = new List<TValue>(); // values[i] belongs to keys[i]

        public TValue this[TKey key] {
            set {
                int i = keys.IndexOf(key);
                if (i < 0) {
                    keys.Add(key);
                    values.Add(value);
                } else {
                    values[i] = value;
                }
            }
        }

        public bool TryGetValue(TKey key, out TValue value) {
            int i = keys.IndexOf(key);
            value = i < 0 ? default(TValue) : values[i];
            return i >= 0;
        }
    }
}
