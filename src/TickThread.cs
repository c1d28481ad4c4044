/*
 * Runs a callback repeatedly on a fixed interval until GGFPMIAIKKO is set. The constructor stores
 * the callback and interval before calling Start, because Do reads both. Each pass of Do calls the
 * callback and then waits.
 */
using System;
using System.Collections;
using System.Threading;
using UnityEngine;

public sealed class TickThread : AmbientContextHolder
{
    private Action tickAction;
    private int intervalMs;

    public TickThread(Action tickAction, int intervalMs, bool autoStart)
        : base("TickThread", TaskContext.DAOEDCCODKI, false)
    {
        this.intervalMs = intervalMs;
        this.tickAction = tickAction;

        if (autoStart)
        {
            Start();
        }
    }
    public TickThread(Action tickAction, int intervalMs)
        : this(tickAction, intervalMs, true)
    {
    }

    protected override IEnumerator Do()
    {
        while (!GGFPMIAIKKO.InterWaitOne(0))
        {
            tickAction();

            // WaitAny returns index 0 when GGFPMIAIKKO is signaled, which ends the loop; after
            // intervalMs it returns WaitTimeout, so the next tick runs.
            if (WaitHandle.WaitAny(new WaitHandle[] { GGFPMIAIKKO, wakeEvent }, intervalMs) == 0)
            {
                return null;
            }
        }
        return null;
    }
    
    private System.Threading.ManualResetEvent wakeEvent = new System.Threading.ManualResetEvent(false);
}
