/*
 * Closure objects that hold the state for running, aborting and continuing batch items.
 * OperationRunner picks where a job runs. DispatchedContinuation either calls its continuation
 * inline or posts it through a dispatcher. OnceGate lets a callback fire at most once per
 * instance.
 */
using System;

public static partial class ContinuationHelpers {
    private sealed class OperationRunner {
        public Dispatcher TargetDispatcher;
        public BatchItem Job;
        internal void CancelOperationSafe() {
            this.Job.Abort();
        }
        /// <summary>
        /// The order of choice is the explicit dispatcher first, then the ambient WorkerLoop's
        /// scheduler, then Run with no argument.
        /// </summary>
        internal void RunWithContextProvider() {
            if (this.TargetDispatcher != null)
            {
                this.Job.Run(this.TargetDispatcher);
                return;
            }
            if (AmbientContextHolder.Current is WorkerLoop)
            {
                this.Job.Run((AmbientContextHolder.Current as WorkerLoop).Scheduler);
                return;
            }
            this.Job.Run();
        }
    }

    private sealed class DispatchedContinuation {
        public BatchItem Value;
        public Dispatcher TargetDispatcher;
        public Action<BatchItem> Continuation;
        public Action CachedDispatchAction;
        internal void Complete(BatchItem item) {
            if (this.TargetDispatcher == null)
            {
                this.Continuation(this.Value);
                return;
            }
            // The delegate is created on the first dispatch and reused after that, and Value is
            // read when it runs rather than when it is queued.
            this.TargetDispatcher.Dispatch(this.CachedDispatchAction ?? (this.CachedDispatchAction = new Action(InvokeContinuation)));
        }
        internal void InvokeContinuation() {
            this.Continuation(this.Value);
        }
    }

    private sealed class ContinuationInvoker {
        public Action Continuation;
        /// <summary>
        /// The item is ignored, which lets a plain Action fit an Action&lt;BatchItem&gt; slot.
        /// </summary>
        internal void InvokeCallbackSafe(BatchItem item) {
            this.Continuation();
        }
    }

    private sealed partial class OnceGate {
        public object SyncRoot;
        public bool Fired;
        public Action<BatchItem> Callback;
        public Action<BatchItem> Fallback;
        /// <summary>
        /// Fired is set before Callback runs, still inside the lock, so it stays set even if
        /// Callback throws.
        /// </summary>
        internal void InvokeOnceF(BatchItem item) {
            lock (SyncRoot)
            {
                if (this.Fired)
                {
                    return;
                }
                this.Fired = true;
                this.Callback(item);
            }
        }
    }
}
