/*
 * Runs a list of tasks one after another as an IEnumerator that a Unity coroutine steps through.
 * Each MoveNext completes the current task, starts the next one with the last forwarded value, and
 * exposes that task as Current. The coroutine then waits on it until its keepWaiting turns false.
 * Tasks add values to a shared result list in the order they save them, and callers read them back
 * by index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XLua;

namespace task {
    [LuaCallCSharp(GenFlag.No)]
	public class Context : IEnumerator {
        private ContextWrapper _contextWrapper;
        public ContextWrapper ContextWrapper { get { return _contextWrapper; } }
        private Action _completeHandler;
        private List<TaskBase> _tasks;
        private int _position = -1;
        private List<object> _results = new List<object>();
        private object _forwardObj;

        public Context(ContextWrapper contextWrapper) {
            _contextWrapper = contextWrapper;
            _tasks = new List<TaskBase>();
        }

        public void addTask(TaskBase task) {
            task.setContext(this);
            _tasks.Add(task);
        }

        public void setCompleteHandler(Action action) {
            _completeHandler = action;
        }

        public void saveResult(object obj) {
            _results.Add(obj);
        }

        public void forward(object obj) {
            _forwardObj = obj;
        }

        /// <summary>
        /// A wrong type throws InvalidCastException from the cast, unlike the Idx getters below,
        /// which return null.
        /// </summary>
        public T getResult<T>(int idx) {
            if (idx >= 0 && idx < _results.Count) {
                return (T)_results[idx];
            }
            return default(T);
        }

        public GameObject getGameObjectByIdx(int idx) {
            if (idx >= 0 && idx < _results.Count) {
                return _results[idx] as GameObject;
            }
            return null;
        }

        public string getTextByIdx(int idx) {
            if (idx >= 0 && idx < _results.Count) {
                return _results[idx] as string;
            }
            return null;
        }

        public object Current { get { return _tasks[_position]; } }

        /// <summary>
        /// Trace with two tasks: the first call starts task 0 with a null forward value. The second
        /// call completes task 0 and starts task 1 with whatever task 0 forwarded. The third call
        /// completes task 1, runs the complete handler and returns false. An empty list goes
        /// straight to the handler.
        /// </summary>
        public bool MoveNext() {
            if (_position >= 0 && _position < _tasks.Count) {
                _tasks[_position].complete();
            }
            if (++_position < _tasks.Count) {
                _tasks[_position].start(_forwardObj);
                return true;
            } else if (_completeHandler != null) {
                _completeHandler();
            }
            return false;
        }

        /// <summary>
        /// Results and the forwarded value are kept.
        /// </summary>
        public void Reset() {
            _position = -1;
        }
    }
}
