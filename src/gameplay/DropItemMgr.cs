/*
 * Spawns pooled UI items in groups and moves each one through the Drop, Stay and Fly phases every
 * frame, then hands finished items back. dropItem takes items from a pool registered by
 * createItemPool and scatters them inside a rectangle. It also files an optional callback under a
 * new group ID. Update advances each item on its per-phase timer. When a group's list becomes
 * empty, Update runs and removes that group's callback after the loops. Pools are static and keyed
 * by model ID.
 */
using System.Collections.Generic;
using UnityEngine;

namespace gameplay
{
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class DropItemMgr : MonoBehaviour
    {
        public RectTransform root;
        public HudManager hudManager;

        private static readonly string ItemModelDir = "Prefabs/DropItems/";

        /// <summary>
        /// Being static, one pool per model ID is shared by every manager instance; createItemPool
        /// registers each ID only once.
        /// </summary>
        private static Dictionary<string, pool.GameObjPool> _itemsPoolDictionary = new Dictionary<string, pool.GameObjPool>();

        /// <summary>
        /// There is one inner list per dropItem call, and it is removed once its last item ends.
        /// </summary>
        private List<List<DropItem>> _dropItemList = new List<List<DropItem>>();
        /// <summary>
        /// Group IDs emptied during this frame, kept so their callbacks run after iteration.
        /// </summary>
        private List<uint> _deleteGroupIDs = new List<uint>();
        private Dictionary<uint, DropItemFlyEndCallback> _endCallBacks = new Dictionary<uint, DropItemFlyEndCallback>();

        /// <summary>
        /// It is incremented before each group is made, so the first group ID is 1.
        /// </summary>
        private static uint CurGroupID = 0u;

        // Use this for initialization
        void Start()
        {
            // dropItem ignores any model ID that has no pool, so the Gold pool must exist before
            // gold drops.
            createItemPool("Gold", 500u, 30u);
        }

        void Update()
        {
            float deltaTime = Time.deltaTime;
            int count;
            // Both loops run backwards, so removing an item or a group mid-loop skips no entry.
            for (var i = _dropItemList.Count - 1; i >= 0; i--) {
                List<DropItem> list = _dropItemList[i];
                for (var j = list.Count - 1; j >= 0; j--) {
                    DropItem dropItem = list[j];
                    dropItem.life += deltaTime;
                    switch (dropItem.state) {
                        case DropItemState.Drop:
                            // life counts time within the current phase and is reset to 0 at each
                            // transition.
                            if (dropItem.life >= dropItem.dropTime) {
                                dropItem.life = 0f;
                                dropItem.state = DropItemState.Stay;
                                (dropItem.transform as RectTransform).anchoredPosition = dropItem.dropPos;
                            } else {
                                (dropItem.transform as RectTransform).anchoredPosition += dropItem.dropSpeed * deltaTime;
                            }
                            // The item moves at a steady dropSpeed until dropTime is up, then
                            // snaps to dropPos so it doesn't overshoot.
                            break;
                        case DropItemState.Stay:
                            if (dropItem.life >= dropItem.stayTime) {
                                dropItem.life = 0f;
                                dropItem.state = DropItemState.Fly;
                                // The HUD text appears once, at the drop position, when Fly
                                // begins, unless hudStr is null.
                                if (dropItem.hudStr != null) {
                                    hudManager.showDropItemHud(dropItem.hudStr, dropItem.dropPos, dropItem.hudColor, dropItem.hudFontSize);
                                }
                            }
                            break;
                        case DropItemState.Fly:
                            if (dropItem.life >= dropItem.flyTime) {
                                dropItem.life = 0f;
                                dropItem.state = DropItemState.End;
                                (dropItem.transform as RectTransform).anchoredPosition = dropItem.targetPos;
                            } else {
                                // k runs from 0 to 1. The position is a straight blend from
                                // dropPos to targetPos plus flyAdjustPos weighted by (1 − k)k, a
                                // weight that is 0 at both ends and 0.25 at k = 0.5, which bends
                                // the path sideways.
                                var k = dropItem.life / dropItem.flyTime;
                                (dropItem.transform as RectTransform).anchoredPosition
                                    = (1 - k) * dropItem.dropPos
                                    + (1 - k) * k * dropItem.flyAdjustPos
                                    + k * dropItem.targetPos;  // 贝赛尔曲线
                            }
                            break;
                        // This runs on the frame after the item reaches its target. The item
                        // leaves its group, and an item whose model has no pool is destroyed.
                        case DropItemState.End:
                            var modelID = dropItem.modelID;
                            list.Remove(dropItem);
                            if (list.Count <= 0) {
                                _dropItemList.RemoveAt(i);
                                _deleteGroupIDs.Add(dropItem.groupID);
                            }
                            if (!_itemsPoolDictionary.ContainsKey(modelID)) {
                                Destroy(dropItem.gameObject);
                            } else {
                                _itemsPoolDictionary[modelID].put(dropItem.gameObject);
                            }
                            break;
                    }
                }
            }
            // Callbacks run only after every item has advanced, and each is removed once it runs,
            // so it fires only once.
            count = _deleteGroupIDs.Count;
            for (var i = 0; i < count; i++) {
                uint groupID = _deleteGroupIDs[i];
                if (_endCallBacks.ContainsKey(groupID)) {
                    _endCallBacks[groupID]();
                    _endCallBacks.Remove(groupID);
                }
            }
            _deleteGroupIDs.Clear();
        }

        public void dropItem(
            string modelID, int count,
            Vector2 startPos, Rect dropRect, float dropTime, float stayTime,
            Vector2 targetPos, float flyTime,
            string hudStr, Color hudColor, int hudFontSize,
            DropItemFlyEndCallback endCallback)
        {
            // With no items or no pool, nothing spawns and endCallback is never stored or called.
            if (count <= 0) {
                return;
            }

            if (!_itemsPoolDictionary.ContainsKey(modelID)) {
                return;
            }

            var pool = _itemsPoolDictionary[modelID];

            float rx = dropRect.x, ry = dropRect.y;
            float halfRWidth = dropRect.width * 0.5f, halfRHeight = dropRect.height * 0.5f;

            var dropItems = new List<DropItem>();
            CurGroupID++;
            for (var i = 0; i < count; i++) {
                var item = pool.get().transform as RectTransform;
                item.SetParent(root);
                var dropItem = item.GetComponent<DropItem>();
                dropItem.modelID = modelID;
                // dropRect's x and y are used as the centre, and the spread reaches half the width
                // and half the height each way.
                var dpos = new Vector2(rx + UnityEngine.Random.Range(-halfRWidth, halfRWidth), ry + UnityEngine.Random.Range(-halfRHeight, halfRHeight));
                // Stay is shortened by distance to the target: a Manhattan distance of 1000 gives
                // stayTime + 1.5 − 0.9. Fly time is 0.3 + |dy| / 1000 × flyTime, so dy = 500 with
                // flyTime = 1 gives 0.8 s.
                dropItem.reset(
                    dropTime,
                    stayTime + 1.5f - (Mathf.Abs(targetPos.y - dpos.y) + Mathf.Abs(targetPos.x - dpos.x)) / 2000 * 1.8f,
                    0.3f + Mathf.Abs(targetPos.y - dpos.y) / 1000 * flyTime
                );
                // With a drop time, the item starts at startPos and a constant speed brings it to
                // dpos in exactly dropTime; otherwise it appears at dpos.
                if (dropTime > 0) {
                    item.anchoredPosition3D = startPos;
                    dropItem.dropSpeed = (dpos - startPos) / dropTime;
                } else {
                    item.anchoredPosition3D = dpos;
                }
                dropItem.dropPos = dpos;
                // The integer Random.Range yields 400 to 499. For example, |dx| = 320 with a roll
                // of 450 gives a sideways pull of 250 + 450 = 700, pointing away from the target's
                // side; the y part is 0.7 × dx.
                dropItem.flyAdjustPos = new Vector2((dpos.x < targetPos.x ? -1 : 1) * (250f + UnityEngine.Random.Range(400, 500) * Mathf.Abs(targetPos.x - dpos.x) / 320f),
                    (targetPos.x - dpos.x) * 0.7f);

                dropItem.targetPos = targetPos;
                dropItem.hudStr = hudStr;
                dropItem.hudColor = hudColor;
                dropItem.hudFontSize = hudFontSize;
                dropItem.groupID = CurGroupID;
                dropItems.Add(dropItem);
            }
            _dropItemList.Add(dropItems);
            if (endCallback != null) {
                // Group IDs only increase, so each callback key is new.
                _endCallBacks.Add(CurGroupID, endCallback);
            }
        }

        /// <summary>
        /// The call does nothing if the ID is already registered or no prefab loads from
        /// Prefabs/DropItems/ plus the ID.
        /// </summary>
        public void createItemPool(string modelID, uint capacity, uint insCount = 1u)
        {
            if (_itemsPoolDictionary.ContainsKey(modelID)) {
                return;
            }
            var go = Resources.Load(ItemModelDir + modelID) as GameObject;
            if (go == null) {
                return;
            }
            var pool = new pool.GameObjPool(go, capacity, insCount);
            _itemsPoolDictionary.Add(modelID, pool);
        }

        /// <summary>
        /// Every live item goes back to its pool or is destroyed. Callbacks stay in _endCallBacks
        /// and are not run.
        /// </summary>
        public void destroyAllDropItem()
        {
            for (var i = _dropItemList.Count - 1; i >= 0; i--) {
                List<DropItem> list = _dropItemList[i];
                for (var j = list.Count - 1; j >= 0; j--) {
                    DropItem dropItem = list[j];
                    var modelID = dropItem.modelID;
                    if (!_itemsPoolDictionary.ContainsKey(modelID)) {
                        Destroy(dropItem.gameObject);
                    } else {
                        _itemsPoolDictionary[modelID].put(dropItem.gameObject);
                    }
                }
            }
            _dropItemList.Clear();
        }
    }

}
