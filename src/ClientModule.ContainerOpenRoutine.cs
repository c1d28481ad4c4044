using System;
using ShardsXML;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Activator = System.Activator;
using Type = System.Type;

public partial class ClientModule : ModuleBase {
    // Containers
    private sealed class ContainerOpenRoutine : IEnumerator<object>, IEnumerator, IDisposable {
        /// <summary>
        /// Hand-written coroutine state: 0 means not started, 1 means resume after a frame wait, -1
        /// while running or finished; any other value makes MoveNext return false.
        /// </summary>
        private int state;
        private object current;
        public ulong ObjectId;
        private int step;

        [System.Diagnostics.DebuggerHidden]
        public ContainerOpenRoutine(int state) {
            this.state = state;
        }

        bool System.Collections.IEnumerator.MoveNext() {
            switch (state) {
                case 0:
                    state = -1;
                    step = 0;
                    break;
                case 1:
                    state = -1;
                    // The lookup is repeated on every pass, so a container that appears or is
                    // replaced during the ten frames is still opened; a missing object or
                    // component is skipped silently.
                    var target = ClientObjectManager.Instance.GetObjectById(ObjectId);
                    if (target != null) {
                        var container = target.GetComponent<ContainerObject>();
                        if (container != null) {
                            container.SetOpen(true);
                        }
                    }

                    step++;
                    break;
                default:
                    return false;
            }

            // Passes run with step 0 through 9, yielding ten end-of-frame waits and calling
            // SetOpen on ten resumes.
            if (step < 10) {
                current = new WaitForEndOfFrame();
                state = 1;
                return true;
            }

            return false;
        }

        [System.Diagnostics.DebuggerHidden]
        void System.Collections.IEnumerator.Reset() {
            // Rewinding is not supported; start a new instance instead.
            throw new NotSupportedException();
        }

        [System.Diagnostics.DebuggerHidden]
        void System.IDisposable.Dispose() {
        }

        object System.Collections.IEnumerator.Current {
            [System.Diagnostics.DebuggerHidden]
            get { return current; }
        }

        object System.Collections.Generic.IEnumerator<object>.Current {
            [System.Diagnostics.DebuggerHidden]
            get { return current; }
        }
    }
}
