using System;
using System.Collections;
using UnityEngine;
using utility;
using task;

namespace asset {
    /// <summary>
    /// Loads assets from Resources; the asynchronous loads run as coroutines on the TaskManager.
    /// </summary>
    public class AssetManager : Singleton<AssetManager> {
        /// <summary>
        /// Calls back once the load is done, with the asset as T, or null when there is none.
        /// </summary>
        public void loadResAysnc<T>(string path, Action<T> callback) where T : UnityEngine.Object {
            TaskManager.getInstance().run(_loadResAysnc(path, callback));
        }

        private IEnumerator _loadResAysnc<T>(string path, Action<T> callback) where T : UnityEngine.Object {
            ResourceRequest request = Resources.LoadAsync(path, typeof(T));
            yield return request;
            callback(request.asset as T);
        }

        public Sprite loadSprite(string path) {
            return Resources.Load<Sprite>(path);
        }
    }
}
