/*
 * Three small one-shot coroutines wait a fixed time and then update animation flags on the owning
 * Polarbear's polarbear field, each ending one kind of turn. Each one is a two-step state machine:
 * its first MoveNext yields a WaitForSeconds, and its second sets one movement flag to true,
 * clears one turn flag, and finishes. Owner must be assigned before the first MoveNext.
 */
using System.Collections;
using UnityEngine;

public partial class Polarbear : MonoBehaviour
{
    private sealed class ResetCoroutine : System.Collections.Generic.IEnumerator<object>, System.Collections.IEnumerator, System.IDisposable
    {
        /// <summary>
        /// State 0 means not started, 1 means waiting for the delay to end, and -1 means finished.
        /// </summary>
        private int state;
        private object current;
        public Polarbear owner;
        bool System.Collections.IEnumerator.MoveNext()
        {
            switch (state)
            {
                case 0:
                    // The state is marked finished before each step runs, so a step that throws
                    // cannot be resumed.
                    state = -1;
                    // Unity resumes the coroutine after 0.4 seconds of scaled time, which moves it
                    // to state 1.
                    current = new WaitForSeconds(0.4f);
                    state = 1;
                    return true;
                case 1:
                    state = -1;
                    // After the wait, running is turned on and turnright is cleared, which ends
                    // the right turn.
                    owner.polarbear.SetBool("running", true);
                    owner.polarbear.SetBool("turnright", false);
                    return false;
            }
            // Any other state ends the coroutine at once without touching any flags; this includes
            // -1 and any constructor value other than 0 or 1.
            return false;
        }
        [System.Diagnostics.DebuggerHiddenAttribute]
        void System.Collections.IEnumerator.Reset()
        {
            // Reset is not supported, so a new instance is needed to run the sequence again.
            throw new System.NotSupportedException();
        }
        [System.Diagnostics.DebuggerHiddenAttribute]
        void System.IDisposable.Dispose()
        {
        }
        object System.Collections.Generic.IEnumerator<object>.Current
        {
            [System.Diagnostics.DebuggerHiddenAttribute]
            get
            {
                return current;
            }
        }
        object System.Collections.IEnumerator.Current
        {
            [System.Diagnostics.DebuggerHiddenAttribute]
            get
            {
                return current;
            }
        }
        [System.Diagnostics.DebuggerHiddenAttribute]
        public ResetCoroutine(int state)
        {
            // Passing 0 runs both steps; passing 1 skips the wait.
            this.state = state;
        }
    }
    private sealed partial class ActionCoroutine : System.Collections.Generic.IEnumerator<object>, System.Collections.IEnumerator, System.IDisposable
    {
        private int state;
        private object current;
        public Polarbear Owner;
        bool System.Collections.IEnumerator.MoveNext()
        {
            switch (state)
            {
                case 0:
                    state = -1;
                    // This wait is longer, 1.4 seconds, and is followed by setting walk and
                    // clearing walkturnleft.
                    current = new WaitForSeconds(1.4f);
                    state = 1;
                    return true;
                case 1:
                    state = -1;
                    Owner.polarbear.SetBool("walk", true);
                    Owner.polarbear.SetBool("walkturnleft", false);
                    return false;
            }
            return false;
        }
        [System.Diagnostics.DebuggerHiddenAttribute]
        public ActionCoroutine(int state)
        {
            this.state = state;
        }
        [System.Diagnostics.DebuggerHiddenAttribute]
        void System.Collections.IEnumerator.Reset()
        {
            throw new System.NotSupportedException();
        }
        [System.Diagnostics.DebuggerHiddenAttribute]
        void System.IDisposable.Dispose()
        {
        }
    }
    private sealed partial class DelayCoroutine : System.Collections.Generic.IEnumerator<object>, System.Collections.IEnumerator, System.IDisposable
    {
        [System.Diagnostics.DebuggerHiddenAttribute]
        public DelayCoroutine(int state)
        {
            this.state = state;
        }
        bool System.Collections.IEnumerator.MoveNext()
        {
            switch (state)
            {
                case 0:
                    state = -1;
                    // This one matches ResetCoroutine's timing, but it clears turnleft instead of
                    // turnright.
                    current = new WaitForSeconds(0.4f);
                    state = 1;
                    return true;
                case 1:
                    state = -1;
                    Owner.polarbear.SetBool("running", true);
                    Owner.polarbear.SetBool("turnleft", false);
                    return false;
            }
            return false;
        }
        [System.Diagnostics.DebuggerHiddenAttribute]
        void System.Collections.IEnumerator.Reset()
        {
            throw new System.NotSupportedException();
        }
        object System.Collections.IEnumerator.Current
        {
            [System.Diagnostics.DebuggerHiddenAttribute]
            get
            {
                return current;
            }
        }
    }
}
