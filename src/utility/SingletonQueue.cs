using System.Collections.Generic;

namespace utility {
    /// <summary>
    /// A global first-in first-out queue: the game adds to it, and Lua reads how many wait and takes
    /// the oldest.
    /// </summary>
    public class SingletonQueue<T, TSelf> : Singleton<TSelf> where TSelf : class, new() {
        private Queue<T> _queue = new Queue<T>();

        public int Count { get { return _queue.Count; } }

        public virtual void Add(T item) {
            _queue.Enqueue(item);
        }

        public T Dequeue() {
            return _queue.Dequeue();
        }
    }
}
