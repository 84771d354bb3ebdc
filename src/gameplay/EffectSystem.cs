/*
 * Plays pooled visual effects from prefabs that load asynchronously under a fixed path prefix, and
 * is exposed to Lua as a singleton. playEffect records an EffectData by id. If the prefab is
 * cached, the id goes to _readys; otherwise it waits per path in _waittings until the load
 * callback moves it there. Each update first retires effects that are marked for deletion or whose
 * non-looping life has run out, then instantiates or reuses up to ten ready effects under their
 * root transforms. Finished instances go back, inactive, into per-path pools under a persistent
 * EffectPools object, and each removal path ends in _destroyEffectImmediately, which calls
 * onDestroy.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using utility;
using asset;
using UnityEngine.Assertions;
using XLua;

namespace gameplay {
    /// <summary>
    /// An effect's life is split across the collections. _effectDatas holds live effects by id,
    /// whether waiting or playing. _waittings holds ids per path while a load is pending. _readys
    /// holds ids whose prefab is cached. _playingEffects holds ids that own a GameObject.
    /// _deletingEffectDatas holds effects that destroyEffectByID took out of _effectDatas, until
    /// the next update.
    /// </summary>
    [LuaCallCSharp(GenFlag.No)]
    public class EffectSystem : Singleton<EffectSystem> {
        // 效果预制路径前缀
        private static readonly string EFFECT_PATH_PREFIX = "Effects/Prefabs/";

        // 每帧显示的最大特效数
        private static readonly int PLAY_EFFECT_LIMIT_PER_FRAME = 10;

        // 对象池根节点
        private Transform _poolsRoot;

        // 特效预制物缓存<特效路径path, 特效预制物prefab>
        private Dictionary<string, GameObject> _effectPrefabs = new Dictionary<string, GameObject>();

        // 特效预制的回收池<特效路径path, 特效预制物inuse>
        private Dictionary<string, List<GameObject>> _effectPools = new Dictionary<string, List<GameObject>>();

        // 正在使用的特效数据<effectID, EffectData>
        private Dictionary<uint, EffectData> _effectDatas = new Dictionary<uint, EffectData>();

        // 正在删除的特效数据<effectID, EffectData>
        private Dictionary<uint, EffectData> _deletingEffectDatas = new Dictionary<uint, EffectData>();


        // 待显示的特效ID<effectPath, List<effectID>>
        private Dictionary<string, List<uint>> _waittings = new Dictionary<string, List<uint>>();

        // 准备显示的特效ID
        private List<uint> _readys = new List<uint>();

        // 正在显示的特效ID
        private List<uint> _playingEffects = new List<uint>();


        /// <summary>
        /// Runs once, when the singleton is created. An existing root-level EffectPools object is
        /// reused and keeps its own position; only a newly created one is moved.
        /// </summary>
        public EffectSystem() {
            //隐藏特效对象池
            var poolGo = GameObject.Find("/EffectPools");
            if (null == poolGo) {
                poolGo = new GameObject("EffectPools");
                // Pooled instances sit at local zero under this root, so placing the root far away
                // keeps parked effects far from the play area.
                poolGo.transform.position = new Vector3(10000, 10000, 10000);
            }

            //防止跳转场景时被释放
            GameObject.DontDestroyOnLoad(poolGo);
            _poolsRoot = poolGo.transform;
        }

        // 特效系统帧刷新
        public void update(float dt) {
            // Deletion runs before playing, so an effect marked by destroyEffectByID is retired
            // before any new batch is shown. An effect shown in this frame is first aged on the
            // next update.
            _deleteEffects(dt);
            _playEffects();
        }

        //-----------------------特效预制体资源对象池-----------------------

        // 从特效回收池中获取一个特效预制
        private GameObject _getEffectGoFromPool(string effectPath) {
            if (_effectPools.ContainsKey(effectPath)) {
                var goPool = _effectPools[effectPath];
                if (goPool.Count > 0) {
                    // Takes the oldest pooled instance. Null comes back when the path has no pool
                    // or its pool is empty, and the caller then instantiates from the cached
                    // prefab.
                    var go = goPool[0];
                    goPool.RemoveAt(0);
                    go.SetActive(true);
                    return go;
                }
            }

            return null;
        }

        // 特效预制放入回收池
        private void _putEffectGoToPool(GameObject effectGo, string effectPath) {
            // Null is ignored, so an effect destroyed before it ever played can pass its empty
            // effectGo here.
            if (null == effectGo)
                return;
            var goTransform = effectGo.transform;

            // Children of the DontDestroyOnLoad root outlive scene loads and are detached from the
            // effect's old root, which may be destroyed.
            goTransform.SetParent(_poolsRoot);
            goTransform.localPosition = Vector3.zero;
            effectGo.SetActive(false);

            if (!_effectPools.ContainsKey(effectPath)) {
                _effectPools.Add(effectPath, new List<GameObject>());
            }

            _effectPools[effectPath].Add(effectGo);
        }

        // 清空某个特效的回收池
        private void _clearEffectGoPool(string effectPath) {
            if (_effectPools.ContainsKey(effectPath)) {
                var goPool = _effectPools[effectPath];
                // Walks backwards so RemoveAt does not shift unvisited items. Destroy only
                // schedules each object for removal at the end of the frame.
                for (var i = goPool.Count - 1; i >= 0; i--) {
                    var go = goPool[i];
                    goPool.RemoveAt(i);
                    UnityEngine.Object.Destroy(go);
                }

                // Dropping the key means a later put creates a fresh list. The cached prefab in
                // _effectPrefabs is kept.
                _effectPools.Remove(effectPath);
            }
        }

        // 清空所有特效的回收池
        private void _clearAllEffectGoPool() {
            if (_effectPools.Count <= 0)
                return;
            // Iterates over a copy of the keys, because _clearEffectGoPool removes entries from
            // _effectPools.
            foreach (var effectPath in new List<string>(_effectPools.Keys)) {
                _clearEffectGoPool(effectPath);
            }
        }

        // 实例化特效
        private GameObject _instantiateEffect(GameObject effectPrefab) {
            var go = GameObject.Instantiate(effectPrefab);
            // Every instance gets an EffectControl, so _resetEffect can call Play on it and
            // _destroyEffectImmediately can call Stop.
            go.AddComponent<EffectControl>();
            return go;
        }

        // 预加载特效资源, instantiateTimes: 预加载时实例化的个数
        private void _loadEffect(string effectPath, uint instantiateTimes = 0) {
            // The callback may run in a later frame. A failed load only logs a warning, and ids
            // already waiting on that path stay in _waittings.
            AssetManager.getInstance()
                .loadResAysnc<GameObject>(effectPath, (effectPrefab) => {
                    if (!effectPrefab)
                    {
                        Debug.LogWarning("[EffectSystem]: 加载[" + effectPath + "]失败！");
                        return;
                    }

                    // A second load of the same path, started by another playEffect or
                    // preloadEffect call, ends here. This happens before preloading, so
                    // instantiateTimes does nothing for a path that is already cached, and the
                    // first callback has already moved the waiting ids.
                    if (_effectPrefabs.ContainsKey(effectPath))
                        return;
                    _effectPrefabs.Add(effectPath, effectPrefab);

                    // 预加载特效
                    if (instantiateTimes > 0) {
                        // With instantiateTimes 3, three inactive instances go into the pool, so
                        // the first three plays of this path reuse them instead of instantiating.
                        for (int i = 0; i < instantiateTimes; i++) {
                            var go = _instantiateEffect(effectPrefab);
                            _putEffectGoToPool(go, effectPath);
                        }
                    }

                    //播放待播放的特效
                    if (_waittings.ContainsKey(effectPath)) {
                        var unshowWaittingList = _waittings[effectPath];
                        int n = unshowWaittingList.Count;

                        for (int i = 0; i < n; ++i) {
                            var effectID = unshowWaittingList[i];
                            // Ids destroyed while the load was pending are no longer in
                            // _effectDatas, so they are dropped here instead of being shown.
                            if (_effectDatas.ContainsKey(effectID)) {
                                _readys.Add(effectID);
                            }
                        }

                        unshowWaittingList.Clear();
                        _waittings.Remove(effectPath);
                    }
                });

        }

        //-----------------------播放和移除特效-----------------------

        // 重置特效时间等参数
        private void _resetEffect(GameObject effectGo) {
            // Called after reparenting and placement, so the effect starts playing at its final
            // transform.
            if (effectGo == null) {
                return;
            }

            var ctrl = effectGo.GetComponent<EffectControl>();
            if (ctrl == null) {
                return;
            }

            ctrl.Play();
        }

        // 显示特效
        private void _playEffects() {
            // Takes the first n ids in request order. With 3 ready ids n is 3; with 15 it is 10,
            // and the other 5 wait for the next update.
            int n = Mathf.Min(PLAY_EFFECT_LIMIT_PER_FRAME, _readys.Count);
            // The n ids looked at leave _readys first, skipped ones included, so a skipped id is
            // not tried again and an onPlay that destroys another id does not shift this batch.
            var batch = _readys.GetRange(0, n);
            _readys.RemoveRange(0, n);
            for (int i = 0; i < n; ++i) {
                var effectID = batch[i];
                if (_effectDatas.ContainsKey(effectID)) {
                    var effectData = _effectDatas[effectID];
                    var rootTransform = effectData.root;
                    // An effect whose root is gone or inactive is dropped from _readys without
                    // ever playing; it stays in _effectDatas until it is destroyed by id.
                    if (rootTransform == null || !rootTransform.gameObject.activeSelf)
                        continue;
                    var effectPath = effectData.effectPath;
                    var effectGo = _getEffectGoFromPool(effectPath);
                    if (effectGo == null) {
                        //回收池没有
                        var effectPrefab = _effectPrefabs[effectPath];
                        effectGo = _instantiateEffect(effectPrefab);
                    }

                    var effectTransform = effectGo.transform;
                    // Position, rotation and scale are local to the root, so the effect follows
                    // the root as it moves.
                    effectTransform.SetParent(rootTransform);
                    effectTransform.localPosition = effectData.position;
                    effectTransform.localRotation = effectData.rotation;
                    effectTransform.localScale = effectData.scale;
                    effectData.effectGo = effectGo;
                    // Listing the id here makes _deleteEffects age this effect from the next
                    // update on.
                    _playingEffects.Add(effectData.id);
                    _resetEffect(effectGo);

                    // onPlay runs last, after effectGo is set and placed, so the callback can use
                    // the instance.
                    effectData.onPlay?.Invoke(effectData);
                }
            }
        }

        // 立即移除特效
        private void _destroyEffectImmediately(EffectData effectData) {
            // 表现效果结束
            var effectGo = effectData.effectGo;
            // An effect that never played has no effectGo, so it skips Stop and pooling and only
            // gets its onDestroy call.
            if (effectGo != null) {
                var effectCtrl = effectGo.GetComponent<EffectControl>();
                if (effectCtrl != null)
                    effectCtrl.Stop();
            }

            _putEffectGoToPool(effectGo, effectData.effectPath);
            // Clearing the reference keeps a later call with this EffectData from putting the same
            // instance into the pool again.
            effectData.effectGo = null;

            // 逻辑效果结束
            effectData.onDestroy?.Invoke(effectData.id);
        }

        // 移除特效
        private void _deleteEffects(float dt) {
            // 现在正在播放的特效
            for (var i = _playingEffects.Count - 1; i >= 0; i--) {
                // Backwards iteration lets RemoveAt drop the current id without skipping the next
                // one. Each id falls into one of three cases: marked for deferred deletion,
                // already gone from _effectDatas, or still live.
                var effectID = _playingEffects[i];

                EffectData effectData = null;
                if (_deletingEffectDatas.ContainsKey(effectID)) {
                    effectData = _deletingEffectDatas[effectID];
                    _deletingEffectDatas.Remove(effectID);
                    _destroyEffectImmediately(effectData);
                    _playingEffects.RemoveAt(i);
                } else if (!_effectDatas.ContainsKey(effectID)) {
                    // Gone from _effectDatas without a deletion mark means the effect was handled
                    // elsewhere, so only the id is dropped.
                    _playingEffects.RemoveAt(i);
                } else {
                    effectData = _effectDatas[effectID];

                    var effect = effectData.effectGo;
                    // An entry without an instance cannot be aged or pooled. It leaves the playing
                    // list but stays in _effectDatas.
                    if (effect == null) {
                        _playingEffects.RemoveAt(i);
                        continue;
                    }

                    if (!effectData.loop) {
                        // Non-looping effects count down by frame time. Life 2 with dt 0.5 reaches
                        // 0 on the fourth update and is retired then. Looping effects stay until
                        // destroyed by id.
                        effectData.life -= dt;
                        if (effectData.life <= 0) {
                            _effectDatas.Remove(effectID);
                            _destroyEffectImmediately(effectData);
                            _playingEffects.RemoveAt(i);
                        }
                    }
                }
            }

            // Ids marked for deletion that were never playing end here too.
            foreach (var effectData in new List<EffectData>(_deletingEffectDatas.Values)) {
                // These ids were not in _playingEffects. Iterating over a copy lets callbacks
                // change the dictionary, and Remove returning false skips entries that an earlier
                // onDestroy already removed.
                if (_deletingEffectDatas.Remove(effectData.id))
                    _destroyEffectImmediately(effectData);
            }
        }

        //-----------------------接口-----------------------

        /// <summary>
        /// 预加载特效，例：预加载特效“Effects/Prefabs/Bullet/XX”
        /// </summary>
        /// <param name="path">"Bullet/XX"</param>
        /// <param name="preloadCount">预加载时预制个数</param>
        public void preloadEffect(string path, uint preloadCount = 0) {
            // The caller passes a relative path: "Bullet/XX" becomes Effects/Prefabs/Bullet/XX,
            // and that full path is the key in every dictionary here.
            var effectPath = EFFECT_PATH_PREFIX + path;
            _loadEffect(effectPath, preloadCount);
        }

        /// <summary>
        /// 播放特效，例：播放特效“Effects/Prefabs/Bullet/XX”
        /// </summary>
        /// <param name="path">"Bullet/XX"</param>
        /// <param name="scale">特效的缩放</param>
        /// <returns>播放新的特效</returns>
        public EffectData playEffect(string path, Transform root, Vector3 position, Quaternion rotation, Vector3 scale, float life) {
            var effectPath = EFFECT_PATH_PREFIX + path;
            // The id comes from the new EffectData. The returned object lets the caller keep it
            // for destroyEffectByID or destroyEffectImmediatelyByID.
            var newEffectData = new EffectData(effectPath, root, position, rotation, scale, life);
            var toBeAddedEffectID = newEffectData.id;

            // Dictionary.Add throws on a duplicate id. The effect counts as live from here on,
            // even before its prefab exists.
            _effectDatas.Add(toBeAddedEffectID, newEffectData);
            
            //播放
            if (_effectPrefabs.ContainsKey(effectPath)) {
                _readys.Add(toBeAddedEffectID);
            } else {

                if (!_waittings.ContainsKey(effectPath)) {
                    _waittings.Add(effectPath, new List<uint>());
                }

                _waittings[effectPath].Add(toBeAddedEffectID);

                // A load starts for every such request, even when one for the same path is already
                // pending.
                _loadEffect(effectPath, 0);
            }

            return newEffectData;
        }


        public EffectData playEffect(string path, Transform root, Vector3 position, float life) {
            // Shorthand with no rotation and unit scale.
            return playEffect(path, root, position, Quaternion.identity, Vector3.one, life);
        }

        // 根据特效ID延后删除特效
        public void destroyEffectByID(uint effectID) {
            // The effect keeps its instance until the next update, where _deleteEffects pools it
            // and calls onDestroy. Unknown ids, including ones already marked, are ignored.
            if (_effectDatas.ContainsKey(effectID)) {
                var effect = _effectDatas[effectID];
                _effectDatas.Remove(effectID);
                _deletingEffectDatas.Add(effectID, effect);
                if (_readys.Contains(effectID)) { //还没显示的，从即将显示中移除
                    _readys.Remove(effectID);
                }
            }
        }

        // 根据边特效ID立即删除特效
        public void destroyEffectImmediatelyByID(uint effectID) {
            // Works on live effects and on ones already marked by destroyEffectByID. It removes
            // the id from every queue, so neither update nor a pending load touches it again.
            EffectData deletingEffect = null;
            if (_effectDatas.ContainsKey(effectID)) {
                deletingEffect = _effectDatas[effectID];
                _effectDatas.Remove(effectID);
            } else if (_deletingEffectDatas.ContainsKey(effectID)) {
                deletingEffect = _deletingEffectDatas[effectID];
                _deletingEffectDatas.Remove(effectID);
            }

            if (deletingEffect != null) {
                _destroyEffectImmediately(deletingEffect);

                var effectPath = deletingEffect.effectPath;
                if (_waittings.ContainsKey(effectPath)) {
                    var waittingList = _waittings[effectPath];
                    if (waittingList.Contains(effectID)) {
                        waittingList.Remove(effectID);
                    }
                }

                if (_readys.Contains(effectID)) { //还没显示的，从即将显示中移除
                    _readys.Remove(effectID);
                }
                if (_playingEffects.Contains(effectID)) {
                    _playingEffects.Remove(effectID);
                }
            }
        }

        // 清空所有正在播放、等待播放、正在删除特效，clearPool：是否清空回收池
        public void destroyAllEffectsImmediately(bool clearPool = false) {
            // Every live or marked effect gets its onDestroy call before the collections are
            // cleared. Loads still pending will cache their prefab but find no waiting ids.
            if (_effectDatas.Count > 0) {
                foreach (var effect in _effectDatas.Values) {
                    _destroyEffectImmediately(effect);
                }

                _effectDatas.Clear();
            }

            if (_deletingEffectDatas.Count > 0) {
                foreach (var effect in _deletingEffectDatas.Values) {
                    _destroyEffectImmediately(effect);
                }

                _deletingEffectDatas.Clear();
            }

            _waittings.Clear();
            _readys.Clear();
            _playingEffects.Clear();

            // Pooled instances are destroyed only on request; cached prefabs stay either way.
            if (clearPool) {
                _clearAllEffectGoPool();
            }
        }
    }
}
