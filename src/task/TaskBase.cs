/*
 * The base for tasks a Context runs; keepWaiting decides when each one finishes. save and forward
 * need the context set by Context.addTask first, or they throw NullReferenceException.
 */
using UnityEngine;

namespace task {
    public abstract class TaskBase : CustomYieldInstruction {
        protected Context _context;

        public void setContext(Context context) {
            _context = context;
        }

        public void save(object obj) {
            _context.saveResult(obj);
        }

        public virtual void start(object value = null) {

        }

        public virtual void complete() {

        }

        public virtual void forward(object obj) {
            _context.forward(obj);
        }
    }
}
