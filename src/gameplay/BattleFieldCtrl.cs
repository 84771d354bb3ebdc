/*
 * Moves the outer camera forward one level at a time and recycles a fixed set of battlefield
 * copies, so the ground seems to scroll on without end. Awake creates the copies spaced one field
 * length apart. Each moveToNextLevel call raises the level Z, tweens the camera to it and counts
 * the distance travelled. Once that distance reaches one field length, the tween's completion
 * moves the oldest copy ahead of the others. The _isInAnimated flag rejects a new move until the
 * current tween finishes. shake jiggles the main camera and then restores its local position and
 * rotation.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace gameplay
{
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class BattleFieldCtrl : MonoBehaviour
    {
        public Transform cameraOutside;
        public Camera mainCamera;
        public GameObject battleFieldPrefab;
        public Transform battleFields;

        private static readonly float LEVEL_DISTANCE = 20f;
        private static readonly float BATTLE_FIELD_DISTANCE = 100f;
        private static readonly float CAMERA_START_Z = -35.5f;
        private static readonly int BATTLE_FIELD_COUNT = 2;  // 战场数量，当前是一个战场器数量，滚动时使用该数量，实现滚动效果

        private List<Transform> _battleFieldList = new List<Transform>();
        private int _levelIndex = 0;
        private int _fieldIndex = 0;  // 战场位置索引：用于重置战场位置，包括背景、上下场门等
        private float _moveBFDistance;  // 移动填充战场距离：根据回收次数，计算下一个战场位置须要移动的距离
        private float _distancePass = 0f;  // 战场通过距离：每次回收前钝化，当超过战场距离时进行回收，并影响下下个刷新位置 
        private bool _isInAnimated = false;
        private float _curLevelBattleFieldZ = 0f;

        public bool isInAnimated
        {
            get { return _isInAnimated; }
        }

        public float curLevelBattleFieldZ {
            get { return _curLevelBattleFieldZ; }
        }

        public float cameraZ
        {
            get { return cameraOutside.position.z; }
        }

        public float nextLevelBattleFieldZ {
            get { return _curLevelBattleFieldZ + LEVEL_DISTANCE; }
        }

        void Awake()
        {
            _initBattleField();
        }

        // Use this for initialization
        void Start()
        {

        }

        void _initBattleField()
        {
            // This is the span taken up by the other copies, so a recycled copy lands one slot
            // past the farthest one: with 2 copies, (2 − 1) × 100 = 100.
            _moveBFDistance = BATTLE_FIELD_DISTANCE * (BATTLE_FIELD_COUNT - 1);
            GameObject go;
            for (var i= 0; i< BATTLE_FIELD_COUNT; ++i) {
                go = Instantiate(battleFieldPrefab, battleFields);
                Transform trans = go.transform;
                // Copies start in world space at Z = 0, 100, and so on.
                trans.position = new Vector3(0f, 0f, BATTLE_FIELD_DISTANCE * i);
                _battleFieldList.Add(trans);
            }
        }

        /** 移动到下个关卡
         * */
        public float moveToNextLevel(
            BFAnimCallback onCameraDown = null,
            BFAnimCallback onCameraUp = null,
            BFAnimCallback onComplete = null
        )
        {
            // A call made during a move is ignored and returns the current level Z, and its
            // callbacks are never invoked.
            if (_isInAnimated) {
                return _curLevelBattleFieldZ;
            }
            _isInAnimated = true;
            
            _levelIndex++;
            // Level Z grows by 20 per level: level 1 is at 20 and level 5 at 100.
            _curLevelBattleFieldZ = LEVEL_DISTANCE * _levelIndex;
            _distancePass += LEVEL_DISTANCE;
            if (onCameraDown != null)
            {
                onCameraDown();
            }
            // The camera ends 35.5 units behind the level Z, for example 20 − 35.5 = −15.5 for
            // level 1, after a linear 0.6 s tween; onCameraDown has already run by this point.
            cameraOutside.DOMoveZ(_curLevelBattleFieldZ + CAMERA_START_Z, 0.6f).SetEase(Ease.Linear)
                .OnComplete(() => {
                    // Five moves add 5 × 20 = 100. For example, on the fifth move _fieldIndex is
                    // 0, so copy 0 goes to 100 × 1 + 100 = 200, one slot past copy 1 at 100; the
                    // next recycle takes copy 1 to 300.
                    if (_distancePass >= BATTLE_FIELD_DISTANCE)
                    {
                        Transform trans = _battleFieldList[_fieldIndex % BATTLE_FIELD_COUNT];
                        _fieldIndex++;
                        trans.position = new Vector3(0f, 0f, BATTLE_FIELD_DISTANCE * _fieldIndex + _moveBFDistance);
                        _distancePass = 0f;
                    }
                    // The flag is cleared before the callbacks run, so a callback can start the
                    // next move at once.
                    _isInAnimated = false;

                    if (onCameraUp != null) {
                        onCameraUp();
                    }

                    if (onComplete != null) {
                        onComplete();
                    }
                });

            return _curLevelBattleFieldZ;
        }

        public void shake(float duration, BFAnimCallback onComplete = null) {
            // Position and rotation shake as two separate tweens. Each one resets its own local
            // value when it ends, and only the position tween fires onComplete.
            mainCamera.DOShakePosition(duration, 
                new Vector3(0.6f, 0.6f, 0f), 150, 10f, false).OnComplete(()=> {
                    mainCamera.transform.localPosition = Vector3.zero;
                    if (onComplete != null) {
                        onComplete();
                    }
                });
            mainCamera.DOShakeRotation(duration, new Vector3(0.6f, 0.6f, 0f), 150, 10f, false).OnComplete(() => {
                mainCamera.transform.localRotation = Quaternion.identity;
            });
        }
    }
}
