/*
 * An enumerator routine tracks its progress in an integer state; disposing it releases the held
 * download only in states -3 or 1, then marks it finished at -1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

public partial class AssetBundleLoader
{
    private sealed partial class AssetFetchRoutine : IEnumerator<object>, IEnumerator, IDisposable
    {
        [DebuggerHidden]
        public AssetFetchRoutine(int state)
        {
            this.state = state;
        }

        [DebuggerHidden]
        void IEnumerator.Reset()
        {
            // Rewinding is unsupported, so a fresh run needs a new routine.
            throw new NotSupportedException();
        }

        object IEnumerator<object>.Current
        {
            [DebuggerHidden]
            get
            {
                return this.current;
            }
        }

        [DebuggerHidden]
        void IDisposable.Dispose()
        {
            int currentState = this.state;
            // Other states, such as -1 after an earlier dispose, skip cleanup, so a second Dispose
            // call does nothing.
            if (currentState == -3 || currentState == 1)
            {
                try
                {
                }
                finally
                {
                    ia();
                }
            }
        }

        private void ia()
        {
            // State becomes -1 before the download is disposed, so the routine counts as finished
            // even if that Dispose throws.
            state = -1;
            if (download != null)
            {
                ((IDisposable)download).Dispose();
            }
        }
    }
}
