/*
 * A task that calls its action once, on the first poll of keepWaiting, and finishes at once; a
 * null action simply finishes.
 */
using System;
using UnityEngine;
using XLua;

namespace task {
    [LuaCallCSharp(GenFlag.No)]
    public class TAction : TaskBase {
        public override bool keepWaiting {
            get {
                _action?.Invoke();
                return false;
            }
        }

        private Action _action;

        public TAction(Action action) {
            _action = action;
        }
    }
}
