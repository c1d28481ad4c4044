// Stand-in for the renamed UnityThreading task base (Envelope<T>'s base): runs Do() once, tracks end state, waits.
using System;
using System.Collections;
using System.Threading;

public abstract class BatchItem
{
    private const int Pending = 0, Running = 1, Succeeded = 2, Failed = 3;
    private int state;
    private volatile bool abortRequested;
    private readonly ManualResetEvent endedEvent = new ManualResetEvent(false);

    // Counts the wait calls made on this item.
    protected int NNLAKBKNOLO;

    protected abstract IEnumerator Do();

    public virtual object Value
    {
        get { return null; }
    }

    // Ended (succeeded, failed or aborted); two names for the same state.
    protected bool MGBMIDHACNP
    {
        get { return state >= Succeeded; }
    }

    protected bool GNFJIFPNKFF
    {
        get { return state >= Succeeded; }
    }

    // Ended without an exception or abort.
    public bool ILOOAPJFMHC
    {
        get { return state == Succeeded; }
    }

    // Ended by an exception or an abort.
    public bool CMGKDCCMGJH
    {
        get { return state == Failed; }
    }

    public object JBCICBMECKG
    {
        get { return Value; }
    }

    public void Run()
    {
        Run(TaskScheduler.Main);
    }

    public void Run(Dispatcher dispatcher)
    {
        dispatcher.AddTask(this);
    }

    public void Run(TaskScheduler scheduler)
    {
        scheduler.Enqueue(this);
    }

    public void Abort()
    {
        abortRequested = true;
        if (Interlocked.CompareExchange(ref state, Failed, Pending) == Pending)
        {
            endedEvent.Set();
        }
    }

    public void Wait()
    {
        NNLAKBKNOLO++;
        endedEvent.WaitOne();
    }

    public void WaitForSeconds(float seconds)
    {
        NNLAKBKNOLO++;
        endedEvent.WaitOne(TimeSpan.FromSeconds(seconds));
    }

    public virtual TResult Wait<TResult>()
    {
        Wait();
        return (TResult)Value;
    }

    public virtual TResult WaitForSeconds<TResult>(float seconds)
    {
        return WaitForSeconds<TResult>(seconds, default(TResult));
    }

    public virtual TResult WaitForSeconds<TResult>(float seconds, TResult defaultReturnValue)
    {
        if (!GNFJIFPNKFF) WaitForSeconds(seconds);
        return ILOOAPJFMHC ? (TResult)Value : defaultReturnValue;
    }

    // Called by the dispatcher that owns the item: runs Do() and steps through an enumerator it returns.
    internal void Execute()
    {
        if (Interlocked.CompareExchange(ref state, Running, Pending) != Pending) return;
        int end = Succeeded;
        try
        {
            IEnumerator steps = Do();
            while (steps != null && !abortRequested && steps.MoveNext())
            {
            }
            if (abortRequested) end = Failed;
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.LogException(ex);
            end = Failed;
        }
        state = end;
        endedEvent.Set();
    }
}
