/*
 * Keeps a single current enemy or boss under this object, taking instances from GameObject pools
 * keyed by sub-directory plus model id. The pool dictionary is static, so pools outlive any one
 * spawner and are shared by all of them. Spawning first returns the previous enemy to its pool,
 * then places the new one at the battlefield depth and resets its scale and animation.
 */
using System.Collections.Generic;
using UnityEngine;
using XLua;

namespace gameplay
{
    [LuaCallCSharp(GenFlag.No)]
    public class EnemySpawner : MonoBehaviour
    {
        private static readonly string EnemyModelDir = "Prefabs/";
        private static readonly string EnemyModelSubDir = "Enemies/";
        private static readonly string BossModelSubDir = "Bosses/";

        static Dictionary<string, pool.GameObjPool> _enemyPoolDictionary = new Dictionary<string, pool.GameObjPool>();
        private Enemy _curEnemy;

        [HideInInspector]
        public float battleFieldZ;

        public Enemy curEnemy
        {
            get { return _curEnemy; }
        }
        void Start()
        {
        }

        void _createEnemyPool(string modelID, uint capacity = 1, uint insCount = 1)
        {
            if (_enemyPoolDictionary.ContainsKey(modelID))
                return;

            var goPath = EnemyModelDir + modelID;
            var obj = Resources.Load(goPath) as GameObject;
            if(obj ==  null)
            {
                // A missing prefab logs an error and falls back to the Enemies/Tank prefab, which
                // is still stored under the requested key.
                Debug.LogError(goPath + ": 敌人资源不存在！");
                obj = Resources.Load(EnemyModelDir+EnemyModelSubDir + "Tank") as GameObject;
            }

            var newPool = new pool.GameObjPool(obj, capacity, insCount);
            _enemyPoolDictionary.Add(modelID, newPool);
        }

        public void createEnemyPool(string modelID, uint capacity = 1, uint insCount = 1)
        {
            _createEnemyPool(EnemyModelSubDir + modelID, capacity, insCount);
        }
        
        public void createBossPool(string modelID, uint capacity = 1, uint insCount = 1)
        {
            _createEnemyPool(BossModelSubDir + modelID, capacity, insCount);
        }

        void _spawnEnemy(string modelID, bool isBoss = false)
        {
            // Keys carry the sub-directory, so "X" becomes "Enemies/X" or "Bosses/X", loaded from
            // Prefabs/Enemies/X or Prefabs/Bosses/X.
            modelID = (isBoss ? BossModelSubDir : EnemyModelSubDir) + modelID;
            if (!_enemyPoolDictionary.ContainsKey(modelID))
            {
                _createEnemyPool(modelID);
            }

            killEnemy();

            var newEnemy = _enemyPoolDictionary[modelID].get().transform;
            _curEnemy = newEnemy.GetComponent<Enemy>();
            // The position is set before parenting, and SetParent keeps world position, so the
            // enemy stays at x 0, y 0 and z battleFieldZ in world space.
            newEnemy.position = new Vector3(0, 0, battleFieldZ);
            newEnemy.SetParent(transform);

            _curEnemy.resetState();
            // Stores the full key, so killEnemy can find the pool later.
            _curEnemy.modelID = modelID;
        }

        public void spawnEnemy(string modelID)
        {
            _spawnEnemy(modelID);
        }
        
        public void spawnBoss(string modelID)
        {
            _spawnEnemy(modelID, true);
        }

        public void killEnemy()
        {
            if (_curEnemy == null)
                return;

            var modelID = _curEnemy.modelID;
            // An enemy whose key has no pool is destroyed instead of pooled.
            if (!_enemyPoolDictionary.ContainsKey(modelID))
            {
                Destroy(_curEnemy.gameObject);
                _curEnemy = null;
                return;
            }
            var enemyPool = _enemyPoolDictionary[modelID];
            enemyPool.put(_curEnemy.gameObject);
            _curEnemy = null;
        }
    }
}
