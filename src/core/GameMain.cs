using UnityEngine;
using XLua;
using task;
using gameplay;

namespace core {
    /// <summary>
    /// The component on the "GameMain" object that sets the game going: it holds the TaskManager,
    /// inits the SDK bridges, owns the LuaEnv of the xluaext components and ticks the effect system.
    /// </summary>
    public class GameMain : MonoBehaviour {
        private LuaEnv _luaEnv;
        public LuaEnv luaEnv { get { return _luaEnv; } }

        /// <summary>
        /// Looked up on the object named GameMain, as TaskManager.getInstance does.
        /// </summary>
        public static GameMain getInstance() {
            var go = GameObject.Find("GameMain");
            return go == null ? null : go.GetComponent<GameMain>();
        }

        void Awake() {
            if (GetComponent<TaskManager>() == null) {
                gameObject.AddComponent<TaskManager>();
            }
            _luaEnv = new LuaEnv();
            sdk.SDKManager.getInstance().init();
        }

        void Update() {
            EffectSystem.getInstance().update(Time.deltaTime);
        }
    }
}
