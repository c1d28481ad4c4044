using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class ApplicationController : GameObjectSingleton<ApplicationController> {
    /// <summary>
    /// Starts multiplayer against the given target after a delay.
    /// </summary>
    private sealed partial class DelayedMultiplayerStart : IEnumerator<object>, IEnumerator, IDisposable {
        private int state;
        private object current;
        public ApplicationController Controller;
        public string ConnectTarget;
    }
}
