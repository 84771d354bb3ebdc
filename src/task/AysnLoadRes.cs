/*
 * A task that loads one asset from Resources asynchronously. start begins the load, and
 * keepWaiting, polled each frame, finishes once the request is done. On finishing it saves the
 * asset into the context results and forwards it as the next task's start value.
 */
using System;
using UnityEngine;
using XLua;
using Object = UnityEngine.Object;

namespace task {
    [LuaCallCSharp(GenFlag.No)]
    public class AysnLoadRes : TaskBase {
        public override bool keepWaiting {
            get {
                // An empty path makes the task finish at once without saving anything, so later
                // tasks' result indices are one lower than when the asset is saved.
                if (string.IsNullOrEmpty(_path)) {
                    return false;
                }
                if (_resReq.isDone) {
                    save(_resReq.asset);
                    forward(_resReq.asset);
                    return false;
                }
                return true;
            }
        }

        private String _path = "";
        private ResourceRequest _resReq;

        public AysnLoadRes(String path) {
            _path = path;
        }

        public override void start(object value) {
            if (string.IsNullOrEmpty(_path)) {
                return;
            }
            _resReq = Resources.LoadAsync(_path);
        }
    }
}
