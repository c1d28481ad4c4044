/*
 * Matches a GameObject by exact name, and steps a hand-built coroutine enumerator that yields a
 * one-second wait and then deactivates its Target.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class AnimationPropsController : MonoBehaviour
{
    private sealed partial class EffectNameHolder
    {
        internal bool MatchesTargetName8(GameObject candidate)
        {
            return candidate.name == TargetName;
        }
    }

    private sealed class DisableEffectState : IEnumerator<object>, IEnumerator, IDisposable
    {
        /// <summary>
        /// 0 means not started, 1 means the wait was yielded, and -1 means running or finished, so
        /// later MoveNext calls return false.
        /// </summary>
        private int state;
        private object current;
        public GameObject Target;

        public DisableEffectState(int state)
        {
            this.state = state;
        }

        object IEnumerator<object>.Current
        {
            get { return current; }
        }

        object IEnumerator.Current
        {
            get { return current; }
        }

        bool IEnumerator.MoveNext()
        {
            if (state == 0)
            {
                state = -1;
                current = new WaitForSeconds(1f);
                state = 1;
                return true;
            }
            if (state == 1)
            {
                state = -1;
                // Runs on the second MoveNext, after Unity resumes from the wait, so Target must
                // be set by then.
                Target.SetActive(false);
            }
            return false;
        }

        void IEnumerator.Reset()
        {
            throw new NotSupportedException();
        }

        void IDisposable.Dispose()
        {
        }
    }
}
