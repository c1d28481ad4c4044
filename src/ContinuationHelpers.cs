public static partial class ContinuationHelpers
{
    private sealed partial class OnceGate2
    {
        /// <summary>
        /// Runs the continuation at most once, whichever caller signals first; later calls return
        /// without doing anything.
        /// </summary>
        internal void LockSignalDispatch5()
        {
            lock (this.syncRoot)
            {
                // The flag is checked and set under the same lock, so two threads racing here
                // cannot both pass and run the continuation twice.
                if (this.isSignaled)
                {
                    return;
                }
                this.isSignaled = true;
                if (this.dispatcher == null)
                {
                    // With no dispatcher, the continuation runs inline on the signalling thread
                    // while the lock is still held.
                    this.continuation();
                    return;
                }
                // The dispatch delegate is created on first use and cached, so the continuation is
                // queued without a new allocation.
                this.dispatcher.Dispatch(this.dispatchCallback ?? (this.dispatchCallback = delegate
                {
                    this.continuation();
                }));
            }
        }
    }

    private sealed class ValueForwarder
    {
        public System.Action<object> handler;

        public ValueForwarder()
        {
        }

        internal void ForwardValue11(BatchItem item)
        {
            this.handler(item.JBCICBMECKG);
        }
    }

    private sealed class TypedForwarder<T>
    {
        public System.Action<T> handler;

        public TypedForwarder()
        {
        }

        internal void ForwardTypedValue8(BatchItem item)
        {
            // The stored object is cast to T at call time, so a value of another type throws
            // InvalidCastException here.
            this.handler((T)((object)item.JBCICBMECKG));
        }
    }

    private sealed class PayloadValueForwarder<T>
    {
        public System.Action<T> handler;

        public PayloadValueForwarder()
        {
        }

        internal void ForwardPayloadValue(Envelope<T> payload)
        {
            this.handler(payload.KPBJAKKEDFC);
        }
    }

    private sealed class SignalForwarder<T>
    {
        public System.Action continuation;

        /// <summary>
        /// The payload is ignored; only the arrival of a signal matters.
        /// </summary>
        internal void InvokeOnSignal(Envelope<T> payload)
        {
            this.continuation();
        }

        public SignalForwarder()
        {
        }
    }

    private sealed class FilteredDispatcher<T>
    {
        public Dispatcher dispatcher;

        public System.Action<Envelope<T>> onReady;

        public System.Action<Envelope<T>> onValid;

        public FilteredDispatcher()
        {
        }

        internal void InvokeIfValid(Envelope<T> payload)
        {
            // Payloads whose flag is false are dropped without notice.
            if (payload.ILOOAPJFMHC)
            {
                this.onValid(payload);
            }
        }

        internal void DispatchPayload(Envelope<T> payload)
        {
            // A fresh closure per call keeps each dispatched action bound to its own payload, even
            // when several are queued before any runs.
            ContinuationHelpers.FilterClosure<T> closure = new ContinuationHelpers.FilterClosure<T>();
            closure.Subscription = this;
            closure.Payload = payload;
            if (this.dispatcher == null)
            {
                this.onReady(closure.Payload);
                return;
            }
            this.dispatcher.Dispatch(new System.Action(closure.InvokeWhenReady));
        }
    }

    private sealed partial class FilterClosure<T>
    {
        public Envelope<T> Payload;

        public ContinuationHelpers.FilteredDispatcher<T> Subscription;
    }
}
