/*
 * Wraps ManualResetEvent.WaitOne with exitContext false, so callers pass only a timeout; a zero
 * timeout, as TickThread uses, just tests whether the event is set.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;

public static class WaitHandleExtensions
{
    public static bool InterWaitOne(this ManualResetEvent waitHandle,
        int millisecondsTimeout)
    {
        return waitHandle.WaitOne(millisecondsTimeout, false);
    }

    public static bool InterWaitOne(this ManualResetEvent waitHandle,
        TimeSpan timeout)
    {
        return waitHandle.WaitOne(timeout, false);
    }
}
