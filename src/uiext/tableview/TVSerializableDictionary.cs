using System;
using System.Collections.Generic;
using UnityEngine;

namespace uiext.tableview {
    /// <summary>
    /// A lookup Unity can serialize: the pairs live in two parallel lists (a Dictionary field would not
    /// be saved), so they survive the inspector and Instantiate.
    /// </summary>
    [Serializable]
    public class TVSerializableDictionary<TKey, TValue> {
        [SerializeField] List<TKey> _keys = new List<TKey>();
        [SerializeField] List<TValue> _values = new List<TValue>();

        public TValue this[TKey key] {
            set {
                int i = _keys.IndexOf(key);
                if (i < 0) {
                    _keys.Add(key);
                    _values.Add(value);
                } else {
                    _values[i] = value;
                }
            }
        }

        public bool TryGetValue(TKey key, out TValue value) {
            int i = _keys.IndexOf(key);
            value = i < 0 ? default(TValue) : _values[i];
            return i >= 0;
        }
    }
}
