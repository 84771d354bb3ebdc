/*
 * Spawns enemy skill objects from per-model GameObject pools loaded from Resources, and parents
 * them under the World/Battle object. Each spawned transform is mapped to its model id, so
 * delEnemySkill can return it to the matching pool; transforms it doesn't know are destroyed
 * instead. Spawning succeeds only after resetRoot has found the battle root.
 */
using System.Collections.Generic;
using UnityEngine;
using XLua;

namespace gameplay
{
    [LuaCallCSharp(GenFlag.No)]
    public class EnemySkillSpawner : utility.Singleton<EnemySkillSpawner>
    {
        private static readonly string EnemySkillModelDir = "Prefabs/EnemySkills/";

        private Transform _root;
        public bool debug = false;

        Dictionary<string, pool.GameObjPool> _enemySkillPoolDictionary = new Dictionary<string, pool.GameObjPool>();
        Dictionary<Transform, string> _enemySkillModelIDs = new Dictionary<Transform, string>();
        
        public EnemySkillSpawner()
        {
            // Prepares the EnemySkillNormal pool as soon as the singleton exists, with arguments 3
            // and 1.
            createEnemySkillPool("EnemySkillNormal", 3, 1);
        }

        Transform root()
        {
            // Looks the object up only while no root is cached. A failed lookup leaves null and is
            // retried on the next call.
            if (_root == null)
            {
                var worldTransform = GameObject.Find("World/Battle");
                _root = worldTransform != null ? worldTransform.transform : null;
            }
            return _root;
        }

        public void resetRoot()
        {
            _root = null;
            root();
        }
        public void clearRoot()
        {
            _root = null;
        }

        public void createEnemySkillPool(string modelID, uint capacity = 1, uint insCount = 1)
        {
            if (_enemySkillPoolDictionary.ContainsKey(modelID))
                return;

            // A missing resource adds no pool, so callers check the dictionary again afterwards.
            var obj = Resources.Load(EnemySkillModelDir + modelID) as GameObject;
            if (obj == null)
                return;

            var newPool = new pool.GameObjPool(obj, capacity, insCount);
            _enemySkillPoolDictionary.Add(modelID, newPool);
        }

        public Transform spawnEnemySkill(string modelID, Vector3 pos)
        {
            // Reads the cached field without a lookup, so spawning returns null until resetRoot
            // has found World/Battle.
            if (_root == null)
                return null;

            if (!_enemySkillPoolDictionary.ContainsKey(modelID))
            {
                createEnemySkillPool(modelID);
                if (!_enemySkillPoolDictionary.ContainsKey(modelID))
                    return null;
            }

            var newEnemySkill = _enemySkillPoolDictionary[modelID].get().transform;
            newEnemySkill.position = pos;
            newEnemySkill.SetParent(_root);

            // Uses indexer assignment, so a reused transform overwrites its old entry.
            _enemySkillModelIDs[newEnemySkill] = modelID;
            //新建一个用来显示的小球
            if (debug && newEnemySkill.Find("Debug") == null)
            {
                // Adds a red sphere marker at most once per pooled object. The marker's collider
                // is removed so it takes no part in physics.
                var debugGo = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                debugGo.name = "Debug";
                var debugTrans = debugGo.transform;
                debugTrans.SetParent(newEnemySkill);
                debugTrans.localPosition = Vector3.zero;
                debugTrans.localRotation = Quaternion.identity;
                debugTrans.localScale = Vector3.one;
                Object.Destroy(debugGo.GetComponent<Collider>());
                var material = new Material(Shader.Find("Unlit/Color"));
                material.SetColor("_Color", Color.red);
                debugGo.GetComponent<MeshRenderer>().material = material;
            }

            return newEnemySkill;
        }

        public void delEnemySkill(Transform enemySkillTrans)
        {
            if (enemySkillTrans == null)
                return;

            // Transforms that spawnEnemySkill did not hand out have no pool to return to.
            if (!_enemySkillModelIDs.ContainsKey(enemySkillTrans))
            {
                Object.Destroy(enemySkillTrans.gameObject);
                return;
            }

            var modelID = _enemySkillModelIDs[enemySkillTrans];
            var skillPool = _enemySkillPoolDictionary[modelID];
            _enemySkillModelIDs.Remove(enemySkillTrans);
            skillPool.put(enemySkillTrans.gameObject);
        }
    }

}
