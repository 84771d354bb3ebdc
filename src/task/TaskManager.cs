/*
 * A component on the GameObject named GameMain that runs tasks and contexts as coroutines on
 * itself. getInstance searches by name on each call and returns null when no such object exists.
 * createContext returns a new Context whose wrapper runContext starts later.
 */
using System.Collections;
using XLua;
using UnityEngine;

namespace task {
    [LuaCallCSharp(GenFlag.No)]
    public class TaskManager : MonoBehaviour {
        public static TaskManager getInstance() {
            var go = GameObject.Find("GameMain");
            return go == null ? null : go.GetComponent<TaskManager>();
        }

        public Context createContext() {
            var wrapper = new ContextWrapper();
            return wrapper.Context;
        }

        public void runContext(Context context) {
            StartCoroutine(context.ContextWrapper.run());
        }

        public void run(IEnumerator task) {
            StartCoroutine(task);
        }

        void Start() {

        }

        void Update() {

        }
    }
}
