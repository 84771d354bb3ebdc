/*
 * A task that waits at least sec seconds by adding Time.deltaTime on every poll. Delay(0) ends on
 * its first poll, and the elapsed time stays on the instance.
 */
using UnityEngine;
using XLua;

namespace task {
    [LuaCallCSharp(GenFlag.No)]
    public class Delay : TaskBase {
        private float _delay = 0;
        public override bool keepWaiting {
            get { 
                _elapse += Time.deltaTime;
                return _elapse <= _delay;
            }
        }
        private float _elapse = 0;

        public Delay(float sec) {
            _delay = sec;
        }
    }
}
