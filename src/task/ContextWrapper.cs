/*
 * Owns a Context and the coroutine that runs it. run yields the Context, which Unity steps through
 * task by task. When it finishes, run calls the Complete handler, after the Context's own complete
 * handler has run.
 */
using System;
using System.Collections;

namespace task {
    public class ContextWrapper {
        public Context Context { get { return _context; } }
        private Context _context;

        public Action Complete { set { _completeHandler = value; } }
        private Action _completeHandler;

        public Action Exception { set { _exceptionHandler = value; } }
        private Action _exceptionHandler;

        public ContextWrapper() {
            _context = new Context(this);
        }

        public IEnumerator run() {
            yield return Context;
            if (_completeHandler != null) {
                _completeHandler();
            }
        }
    }
}
