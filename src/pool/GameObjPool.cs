/*
 * Pools inactive instances of one prefab under a shared root object that survives scene loads and
 * sits far from the origin. The constructor makes the root and a child for this pool, then creates
 * insCount instances in advance. get hands out the oldest pooled instance or makes a new one,
 * counting the extras made beyond the pool. put deactivates an instance and keeps it, unless the
 * pool already holds capacity items, in which case it destroys it. clear destroys the pooled
 * instances and the pool's child root.
 */
using System.Collections.Generic;
using UnityEngine;
using XLua;

namespace pool {
    public class GameObjPool { 
        public GameObjPool(GameObject prefab, uint capacity, uint insCount = 1) {
            // With a null prefab the constructor logs an error and stops, leaving the pool with no
            // root and no prefab.
            if (null == prefab) {
                Debug.LogError("[GameObjPool] : Parameter prefab can't be null!");
                return;
            }

            var rootGo = GameObject.Find("/GameObjPools");
            if (null == rootGo) {
                rootGo = new GameObject("GameObjPools");
                rootGo.transform.position = new Vector3(10000, 10000, 10000);
            }
            Object.DontDestroyOnLoad(rootGo);
            _poolName = prefab.name + "Pool";
            _poolRoot = new GameObject(_poolName).transform;
            _poolRoot.SetParent(rootGo.transform);
            _poolRoot.localPosition = Vector3.zero;

            _prefab = prefab;
            _capacity = capacity;
            // insCount isn't limited by capacity, so the pool can start out holding more than
            // capacity items.
            for (uint i = 0; i < insCount; ++i) {
                var gameObj = _instantiate();
                _clearGameObj(gameObj);
                _pool.Add(gameObj);
            }
        }

        private void _clearGameObj(GameObject gameObj) {
            var trans = gameObj.transform;
            trans.SetParent(_poolRoot);
            trans.localPosition = Vector3.zero;
            gameObj.SetActive(false);
        } 
        
        private GameObject _instantiate() {
            return Object.Instantiate(_prefab);
        }

        public GameObject get() {
            int count = _pool.Count;
            if (count > 0) {
                // Taken from the front, so the instance returned longest ago goes out first. It is
                // activated but stays parented under the pool root.
                var gameObj = _pool[0];
                _pool.RemoveAt(0);
                gameObj.SetActive(true);
                return gameObj;
            }
        
            // count is 0 here, so the warning fires once more than capacity extras are live.
            // Example: with capacity 2 it warns on the third extra.
            _extraCount++;
            if (count + _extraCount > _capacity) {
                Debug.LogWarning("[GameObjPool][" + _poolName + "] : Out of pool's capacity!");
            }
            return _instantiate();
        }

        public void put(GameObject gameObj) {
            if (null == gameObj) {
                return;
            }

            _clearGameObj(gameObj);
            // Destroying an instance here lowers the extra count by one; an instance kept in the
            // pool leaves _extraCount unchanged.
            if (_pool.Count >= _capacity) {
                if (_extraCount > 0) {
                    _extraCount--;
                }
                Object.Destroy(gameObj);
                return;
            }
            _pool.Add(gameObj);
        }

        /// <summary>
        /// Only pooled instances are destroyed; instances handed out by get stay alive.
        /// </summary>
        public void clear() {
            for (int i = _pool.Count - 1; i >= 0; --i) {
                var gameObj = _pool[i];
                _pool.RemoveAt(i);
                Object.Destroy(gameObj);
            }

            if (_poolRoot != null) {
                Object.Destroy(_poolRoot.gameObject);
            }
        }

        private Transform _poolRoot;
        private string _poolName = "";
        
        private List<GameObject> _pool = new List<GameObject>();
        private GameObject _prefab;
        private uint _capacity;
        private uint _extraCount;
    }
} 
