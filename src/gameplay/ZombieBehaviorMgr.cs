/*
 * Owns the active zombies. It spawns them from per-model GameObject pools, moves each one every
 * frame by its speed and acceleration, and queues any zombie that leaves the band around
 * battleFieldZ into DeadZombieQueue. Killing a zombie returns its GameObject to its pool, or
 * destroys it when its modelID has no pool, and takes it off the list. The remaining methods apply
 * effects, states, shield or acceleration to the zombies picked by a ZombieFilter over the whole
 * list or by a SingleZombieFilter tested on each zombie, where a null filter means every zombie.
 * Spawn and target positions are given relative to battleFieldZ and stored as world z.
 */
using UnityEngine;
using System.Collections.Generic;
using utility;
using pool;

namespace gameplay
{
	[XLua.LuaCallCSharp(XLua.GenFlag.No)]
	public class ZombieBehaviorMgr : MonoBehaviour{

		private static readonly string ZombieModelDir = "Prefabs/Zombies/";
		/// <summary>
		/// Static, so the pools are shared by every manager instance and outlive any one of them;
		/// keyed by modelID.
		/// </summary>
		private static Dictionary<string, GameObjPool> _zombiePoolDictionary = new Dictionary<string, GameObjPool>();

		/// <summary>
		/// Zombies currently alive in this manager; spawnZombie appends to it and the kill methods
		/// remove from it.
		/// </summary>
		private List<Zombie> _zombieList = new List<Zombie>();

		private float _battleFieldZ = 0f;
		public float battleFieldZ{
			get{ return _battleFieldZ; }
			// Changing the battlefield z re-aims every zombie at the new z, as
			// _refreshBattleFieldPos shows.
			set{ _battleFieldZ = value; _refreshBattleFieldPos (); }
		}

        // Use this for initialization
        void Start () {
			
		}
		
		// Update is called once per frame
		void Update () {
			var dt = Time.deltaTime;
			_zombiesMove (dt);
		}

		private void _zombiesMove(float dt){
			// Iterates backward; zombies found outside are only queued, not removed here.
			for (var i = _zombieList.Count - 1; i >= 0; i--) {
				Zombie zombie = _zombieList [i];

				Vector3 speed = zombie.speed;
				float acc = zombie.accelerate;

				Transform zombieTrans = zombie.transform;

				Vector3 deltaVec = Vector3.zero;
				// A speedValue of exactly zero freezes the zombie even if speedAdded is nonzero.
				// Acceleration scales speed: acc 0.5 moves at 1.5 times speed.
				if (zombie.speedValue != 0) {
					// For example, speed (0,0,-2) with acc 0.5 and dt 0.02 moves the zombie by
					// (0,0,-0.06).
					deltaVec = speed * (1 + acc) * dt;
				}
				zombieTrans.position += deltaVec;

				float zPos = zombieTrans.position.z;
				// Zombies may run 30 units past the battlefield; behind it the margin is 50, or
				// 200 for skill zombies. DeadZombieQueue takes each one once per life, however many
				// frames it stays outside.
				int extra = zombie.isForSkill ? 200 : 50;
				// With battleFieldZ 100, a normal zombie is outside above 130 or below 50, and a
				// skill zombie below -100.
				if( zPos > (_battleFieldZ + 30f) || zPos < (_battleFieldZ - extra) ){
					zombie.isOutside = true;
					utility.Singleton<DeadZombieQueue> .getInstance ().Add (zombie);
				}
			}
		}

		// 创建池子
		public void createZombiePool(string modelID, uint capacity, uint insCount = 1){
			if (_zombiePoolDictionary.ContainsKey (modelID)) {
				return;
			}
			// Loaded through Resources, so the prefab must sit at Prefabs/Zombies/ plus the
			// modelID under a Resources folder.
			string path = ZombieModelDir + modelID;
			GameObject modelPrefab = Resources.Load (path) as GameObject;
			if (modelPrefab == null) {
				Debug.LogError (path + ": 僵尸资源不存在！");
				// When the prefab is missing, ConeheadZombie is used instead and the pool is still
				// stored under the requested modelID. Later spawns of that id then get the
				// fallback model without another error.
				modelPrefab = Resources.Load(ZombieModelDir + "ConeheadZombie") as GameObject;
			}

			GameObjPool zombiePool = new GameObjPool (modelPrefab, capacity, insCount);

			_zombiePoolDictionary.Add (modelID, zombiePool);
		}

		// 创建僵尸
		public Zombie spawnZombie(
			int typeID
			, string modelID, Vector3 position, float speedValue, Vector3 targetPos){

            // A model that has no pool yet gets one on demand with capacity 1 and one instance.
            if (!_zombiePoolDictionary.ContainsKey (modelID)) {
				createZombiePool (modelID, 1, 1);
			}
			Transform trans = _zombiePoolDictionary [modelID].get ().transform;

			Zombie zombie = trans.GetComponent<Zombie> ();
			// Inputs are battlefield-relative: position (2,5,10) with battleFieldZ 100 becomes
			// (2,0,110), and y is always flattened to 0.
			trans.position = new Vector3(position.x, 0f, position.z + _battleFieldZ);
			trans.SetParent (this.transform);
			zombie.typeID = typeID;
			zombie.modelID = modelID;

			// resetState must come before speedValue and targetPos. The position is also set
			// before targetPos, because the direction is taken from the current position.
			zombie.resetState ();
			zombie.speedValue = speedValue;
			zombie.targetPos = new Vector3 (targetPos.x, 0f, targetPos.z + _battleFieldZ);

			_zombieList.Add (zombie);

			return zombie;
		}

		public void killZombie(Zombie zombie){
            if(zombie == null) {
                return;
            }

			zombie.clearEffect ();
            string modelID = zombie.modelID;

            // A zombie whose model has no pool is destroyed instead of pooled.
            if (!_zombiePoolDictionary.ContainsKey (modelID)) {
                _zombieList.Remove(zombie);
                GameObject.Destroy (zombie.gameObject);
                return;
            }

			GameObjPool zombiePool = _zombiePoolDictionary [modelID];
			_zombieList.Remove (zombie);
			zombiePool.put (zombie.gameObject);
		}

		/// <summary>
		/// Walks the given list forward and kills each entry; killZombie skips null entries.
		/// </summary>
		public void killZombies(List<Zombie> zombieList){
			if (zombieList == null) {
				return;
			}

			int len = zombieList.Count;
			for (int i = 0; i < len; i++) {
				killZombie (zombieList [i]);
			}
		}
		// 杀死全部僵尸
		public void killAllZombies(){
			// Iterating backward keeps the indices valid while RemoveAt shrinks the list.
			for(var i = _zombieList.Count - 1; i >= 0; i--){
				Zombie zombie = _zombieList [i];

				string modelID = zombie.modelID;
				zombie.clearEffect ();

                // A zombie whose model has no pool is destroyed instead of pooled.
                if (!_zombiePoolDictionary.ContainsKey (modelID)) {
                    _zombieList.RemoveAt (i);
                    GameObject.Destroy (zombie.gameObject);
                    continue;
                }

                GameObjPool zombiePool = _zombiePoolDictionary[modelID];
                _zombieList.RemoveAt(i); 
                zombiePool.put (zombie.gameObject);
            }
		}

		// 刷新战场位置
		private void _refreshBattleFieldPos(){
			for (var i = _zombieList.Count - 1; i >= 0; i--) {
				Zombie zombie = _zombieList [i];

				// Keeps each target's x but moves its z to the battlefield itself, dropping any
				// offset given at spawn. The direction is then recomputed from the zombie's
				// current position.
				zombie.targetPos = new Vector3 (zombie.targetPos.x, 0, _battleFieldZ);
			}
		}

		public void refreshSpeedValueAdded(float speedAdded){
			for(var i = _zombieList.Count - 1; i >=0 ; i--){
				// Passing 0 returns every zombie to its own speedValue, since _refreshSpeed treats
				// a near-zero speedAdded as unset.
				_zombieList [i].speedAdded = speedAdded;
			}
		}

		private List<Zombie> _filterZombies(ZombieFilter zombieFilter){
			List<Zombie> zombieList;
			// With no filter, the manager's own list is returned, not a copy.
			if (zombieFilter == null) {
				zombieList = _zombieList;
			} else {
				// A filter may return null, and the batch methods below then do nothing.
				zombieList = zombieFilter (_zombieList);
			}

			return zombieList;
		}

		public List<Zombie> getFilterZombies(ZombieFilter zombieFilter){
			return _filterZombies (zombieFilter);
		}
			
		// 集体添加特效
		public void addEffectToZombies(
			ZombieFilter zombieFilter
			,string effectPath, Vector3 pos, Quaternion rotation, Vector3 scale, float life,bool isReplay = false
			, ZombiePartPointType ppType = ZombiePartPointType.Root
		){
			List<Zombie> zombieList = _filterZombies (zombieFilter);
			if (zombieList == null) {
				return;
			}

			int zombieCount = zombieList.Count;
			for (int i = 0; i < zombieCount;i ++ ) {
				zombieList [i].addEffect (effectPath, pos, rotation, scale, life, isReplay, ppType);
			}
		}

		// 集体删除特效
		public void delEffectFromZombies(ZombieFilter zombieFilter,string effectPath){
			List<Zombie> zombieList = _filterZombies (zombieFilter);
			if (zombieList == null) {
				return;
			}

			int zombieCount = zombieList.Count;
			for (int i = 0; i < zombieCount;i ++ ) {
				zombieList [i].delEffect (effectPath);
			}
		}

		// 集体清理所有特效
		public void clearEffectsFromZombies(ZombieFilter zombieFilter){
			List<Zombie> zombieList = _filterZombies (zombieFilter);
			if (zombieList == null) {
				return;
			}

			int zombieCount = zombieList.Count;
			for (int i = 0; i < zombieCount;i ++ ) {
				zombieList [i].clearEffect ();
			}
		}


		// 复用由单僵尸筛选器实现的批量筛选
		// 集体添加特效 -- by filter
		public void addEffectToZombiesByFilter(
			SingleZombieFilter singleZombieFilter
			,string effectPath, Vector3 pos, Quaternion rotation, Vector3 scale, float life,bool isReplay = false
			, ZombiePartPointType ppType = ZombiePartPointType.Root
		){

			int zombiesCount = _zombieList.Count;
			for (int i = 0; i < zombiesCount;i ++ ) {
				Zombie zombie = _zombieList [i];
				// Unlike the ZombieFilter versions, these test each zombie in place while walking
				// the live list.
				if (singleZombieFilter == null || singleZombieFilter (zombie)) {
					zombie.addEffect (effectPath, pos, rotation, scale, life, isReplay, ppType);
				}
			}
		}

		// 集体删除特效 -- by filder
		public void delEffectFromZombiesByFilter(SingleZombieFilter singleZombieFilter,string effectPath){
			int zombiesCount = _zombieList.Count;
			for (int i = 0; i < zombiesCount;i ++ ) {
				Zombie zombie = _zombieList [i];
				if (singleZombieFilter == null || singleZombieFilter (zombie)) {
					zombie.delEffect (effectPath);
				}
			}
		}

		// 集体清理所有特效 -- by filter
		public void clearEffectsFromZombiesByFilter(SingleZombieFilter singleZombieFilter){
			int zombiesCount = _zombieList.Count;
			for (int i = 0; i < zombiesCount;i ++ ) {
				Zombie zombie = _zombieList [i];
				if (singleZombieFilter == null || singleZombieFilter (zombie)) {
					zombie.clearEffect ();
				}
			}
		}

		// 按 attr 筛选
		private static Dictionary<int, SingleZombieFilter> _singleZombieFilterByAttrCache = new Dictionary<int, SingleZombieFilter>();

		/// <summary>
		/// Criteria are packed into one cache key, e.g. type 3, eleType 2, shadow 1, forSkill 2
		/// gives 3212. Zero means "any"; for shadow and forSkill 1 means yes and 2 means no. All
		/// zeros returns null, which callers treat as matching every zombie.
		/// </summary>
		public static SingleZombieFilter SingleZombieFilterByAttr(int type = 0, int eleType = 0, int shadow = 0, int forSkill = 2){
			var cacheKey = type * 1000 + eleType * 100 + shadow * 10 + forSkill;
			
			// The default forSkill of 2 means a call with no arguments gives key 2 and a filter
			// for non-skill zombies, not null.
			if (cacheKey == 0) {
				return null;
			}
			if (_singleZombieFilterByAttrCache.ContainsKey (cacheKey)) {
				return _singleZombieFilterByAttrCache [cacheKey];
			}

			// The parameters are captured in the cached lambda, so every call with the same key
			// shares one filter.
			SingleZombieFilter singleZombieFilter = (zombie) => {
				int zombieType = zombie.type;
				if (type != 0 && zombieType != type) {
					return false;
				}

				int zombieEleType = zombie.eleType;
				if (eleType != 0 && zombieEleType != eleType) {
					return false;
				}

				// The shadow and skill flags are mapped to 1 for yes and 2 for no, to match the
				// packed criteria.
				int zombieShadow = zombie.isShadow ? 1 : 2;
				if (shadow != 0 && zombieShadow != shadow) {
					return false;
				}

				int zombieForSkill = zombie.isForSkill ? 1 : 2;
                if (forSkill != 0 && zombieForSkill != forSkill) {
					return false;
				}

				return true;
			};
			_singleZombieFilterByAttrCache [cacheKey] = singleZombieFilter;
			return singleZombieFilter;
		}


		// 集体添加状态
		public void addStateToZombiesByFilter(
			SingleZombieFilter singleZombieFilter, int state
		){
			int zombiesCount = _zombieList.Count;
			for (int i = 0; i < zombiesCount;i ++ ) {
				Zombie zombie = _zombieList [i];
				if (singleZombieFilter == null || singleZombieFilter (zombie)) {
					zombie.addState(state);
				}
			}
		}
		// 集体删除状态
		public void delStateFromZombiesByFilter(SingleZombieFilter singleZombieFilter, int state){
			int zombiesCount = _zombieList.Count;
			for (int i = 0; i < zombiesCount;i ++ ) {
				Zombie zombie = _zombieList [i];
				if (singleZombieFilter == null || singleZombieFilter (zombie)) {
					zombie.delState (state);
				}
			}
		}
		// 集体清理状态
		public void clearStateFromZombiesByFilter(SingleZombieFilter singleZombieFilter){
			int zombiesCount = _zombieList.Count;
			for (int i = 0; i < zombiesCount;i ++ ) {
				Zombie zombie = _zombieList [i];
				if (singleZombieFilter == null || singleZombieFilter (zombie)) {
					zombie.clearState ();
				}
			}
		}
		// 集体添加护盾
		public void setShieldToZombiesByFilter(SingleZombieFilter singleZombieFilter, int shield){
			int zombiesCount = _zombieList.Count;
			for (int i = 0; i < zombiesCount;i ++ ) {
				Zombie zombie = _zombieList [i];
				if (singleZombieFilter == null || singleZombieFilter (zombie)) {
					// Replaces each matching zombie's shield value rather than adding to it.
					zombie.shield = shield;
				}
			}
		}

		// 集体添加加速度
		public void addAccToZombiesByFilter(SingleZombieFilter singleZombieFilter, float accAdd){
			int zombiesCount = _zombieList.Count;
			for (int i = 0; i < zombiesCount;i ++ ) {
				Zombie zombie = _zombieList [i];
				if (singleZombieFilter == null || singleZombieFilter (zombie)) {
					// Adds to each zombie's acceleration rather than replacing it; movement uses
					// the factor 1 + accelerate.
					zombie.accelerate += accAdd;
				}
			}
		}

	}
}
