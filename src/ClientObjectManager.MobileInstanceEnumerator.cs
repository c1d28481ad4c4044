/*
 * Lists the mobile instances near the local player that are not the player and have no transform
 * parent, working as a hand-run enumerator state machine. GetEnumerator copies Radius into
 * maxDistance, and MoveNext then scans Owner.MobileInstances through one inner enumerator that it
 * keeps across calls. Dispose releases that inner enumerator only while a scan is in progress.
 * CollisionPathCapture turns three stored points and local bounds into a collision entry.
 */
using CoreUtil;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class ClientObjectManager : MonoBehaviour
{
    /// <summary>
    /// 遍历本地玩家附近、无父节点的移动对象
    /// </summary>
    private sealed class MobileInstanceEnumerator : IEnumerable<MobileInstance>, IEnumerable, IEnumerator<MobileInstance>, IEnumerator, IDisposable
    {
        /// <summary>
        /// Values used here: -2 means not yet enumerated, 0 ready to start, -3 scanning, 1 just
        /// returned a match, and -1 finished.
        /// </summary>
        private int state;

        private MobileInstance currentInstance;

        /// <summary>
        /// GetEnumerator reuses this object instead of making a new one only when it is called on
        /// the thread that created it.
        /// </summary>
        private int initialThreadId;

        public ClientObjectManager Owner;

        /// <summary>
        /// Set from Radius when GetEnumerator runs, so changing Radius later does not affect a scan
        /// already under way.
        /// </summary>
        private float maxDistance;

        public float Radius;

        private LocalPlayer localPlayer;

        private IEnumerator<MobileInstance> instanceEnumerator;

        public MobileInstanceEnumerator(int state)
        {
            this.state = state;
            initialThreadId = Environment.CurrentManagedThreadId;
        }

        MobileInstance IEnumerator<MobileInstance>.Current
        {
            get { return currentInstance; }
        }

        object IEnumerator.Current
        {
            get { return currentInstance; }
        }

        void IDisposable.Dispose()
        {
            // Only states -3 and 1 hold an open inner enumerator.
            if (state == -3 || state == 1)
            {
                DisposeEnumerator();
            }
        }

        bool IEnumerator.MoveNext()
        {
            try
            {
                switch (state)
                {
                    case 0:
                        // The state is set to -1 first, so an early return or an exception leaves
                        // the enumerator finished.
                        state = -1;
                        localPlayer = (GameObjectSingleton<ApplicationController>.Instance != null) ? GameObjectSingleton<ApplicationController>.Instance.Player : null;
                        if (localPlayer == null)
                        {
                            return false;
                        }

                        instanceEnumerator = Owner.MobileInstances.GetEnumerator();
                        state = -3;
                        break;
                    case 1:
                        state = -3;
                        break;
                    default:
                        return false;
                }

                // Each call resumes the same inner enumerator, so the scan continues just past the
                // last match.
                while (instanceEnumerator.MoveNext())
                {
                    MobileInstance instance = instanceEnumerator.Current;
                    // The distance test is inclusive: with a Radius of 10, an instance exactly 10
                    // units away is yielded, and one 10.01 units away is not.
                    if (instance != localPlayer && instance.transform.parent == null &&
                        Vector3.Distance(instance.transform.position, localPlayer.transform.position) <= maxDistance)
                    {
                        currentInstance = instance;
                        state = 1;
                        return true;
                    }
                }

                // Once the list is exhausted, the state is -1, so any further MoveNext returns
                // false.
                DisposeEnumerator();
                instanceEnumerator = null;
                return false;
            }
            catch
            {
                ((IDisposable)this).Dispose();
                throw;
            }
        }

        void IEnumerator.Reset()
        {
            throw new NotSupportedException();
        }

        IEnumerator<MobileInstance> IEnumerable<MobileInstance>.GetEnumerator()
        {
            MobileInstanceEnumerator enumerator;
            // A fresh object (state -2) is handed out once. Later calls, or calls from other
            // threads, get a new enumerator that shares Owner.
            if (state == -2 && initialThreadId == Environment.CurrentManagedThreadId)
            {
                state = 0;
                enumerator = this;
            }
            else
            {
                enumerator = new MobileInstanceEnumerator(0);
                enumerator.Owner = Owner;
            }

            enumerator.maxDistance = Radius;
            return enumerator;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<MobileInstance>)this).GetEnumerator();
        }

        private void DisposeEnumerator()
        {
            state = -1;
            if (instanceEnumerator != null)
            {
                instanceEnumerator.Dispose();
            }
        }
    }

    private sealed partial class CollisionPathCapture
    {
        public ShardEngineMath.Vec3 BasePoint;

        public ShardEngineMath.Vec3 FirstOffset;

        public ShardEngineMath.Vec3 PointC;

        internal CollisionEntry GetCollisionEntry(ShardEngineMath.Rect3 localBounds)
        {
            // The entry's 2D bounds come from the world bounds, and its Height is their largest Y
            // value.
            ShardEngineMath.Rect3 worldCollisionBounds = CollisionPathMap.GetWorldCollisionBounds(BasePoint, FirstOffset, PointC, localBounds);
            return new CollisionEntry
            {
                CollisionBounds = new ShardEngineMath.Rect2(worldCollisionBounds),
                Height = worldCollisionBounds.GetMaxY()
            };
        }
    }
}
