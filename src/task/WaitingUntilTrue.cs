/*
 * A task that calls its check on every poll and finishes on the first poll where the check returns
 * true; a null check throws.
 */
using System;

namespace task {
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class WaitingUntilTrue : TaskBase {
        private Func<bool> _check;
        public override bool keepWaiting {
            get {
                return !_check();
            }
        }

        public WaitingUntilTrue(Func<bool> func) {
            _check = func;
        }
    }
}
