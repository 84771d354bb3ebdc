/*
 * Keeps reusable Material objects in lists keyed by shader name, on one shared instance. get takes
 * the first list entry or, if the list is empty, makes a new Material from Shader.Find. put adds
 * to the list with no size limit. A name not seen before gets an empty list on either call.
 */
using System.Collections.Generic;
using UnityEngine;
using utility;

namespace pool {
    public class MaterialPool : Singleton<MaterialPool>{

        /// <summary>
        /// Does nothing for a name that already has a list, even an empty one created earlier by
        /// get or put.
        /// </summary>
        public void createPool(string shaderName, uint capacity = 1) {
            if (_pools.ContainsKey(shaderName)) {
                return;
            }
            var pool = new List<Material>();
            _pools.Add(shaderName, pool);
            for (int i = 0; i < capacity; ++i) {
                pool.Add(new Material(Shader.Find(shaderName)));
            }
        }

        public Material get(string shaderName) {
            if (null == shaderName) {
                return null;
            }
            if (!_pools.ContainsKey(shaderName)) {
                _pools.Add(shaderName, new List<Material>());
            }
            var pool = _pools[shaderName];
            if (pool.Count > 0) {
                var material = pool[0];
                pool.RemoveAt(0);
                return material;
            }
            return new Material(Shader.Find(shaderName));
        }

        public void put(string shaderName, Material material) {
            if (null == shaderName) {
                return;
            }
            if (null == material) {
                return;
            }
            if (!_pools.ContainsKey(shaderName)) {
                _pools.Add(shaderName, new List<Material>());
            }
            // The material's own shader isn't compared with shaderName.
            _pools[shaderName].Add(material);
        }

        private Dictionary<string, List<Material>> _pools = new Dictionary<string, List<Material>>();

    }
}
