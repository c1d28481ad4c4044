// Stand-in for the renamed UnityThreading thread base: runs Do() on its own background thread until told to exit.
using System;
using System.Collections;
using System.Threading;

public abstract class AmbientContextHolder : IDisposable
{
    [ThreadStatic] private static AmbientContextHolder current;
    private readonly string name;
    private Thread thread;

    // The context of the thread that created this one (may be null).
    protected readonly TaskContext TargetContext;

    // Signalled to make the thread exit.
    protected readonly ManualResetEvent GGFPMIAIKKO = new ManualResetEvent(false);

    protected AmbientContextHolder(string name, bool autoStart)
        : this(name, null, autoStart)
    {
    }

    protected AmbientContextHolder(string name, TaskContext targetContext, bool autoStart)
    {
        this.name = name;
        TargetContext = targetContext;
        if (autoStart) Start();
    }

    // The holder whose thread is calling, or null.
    public static AmbientContextHolder Current
    {
        get { return current; }
    }

    protected abstract IEnumerator Do();

    public void Start()
    {
        if (thread != null) return;
        GGFPMIAIKKO.Reset();
        thread = new Thread(Run) { Name = name, IsBackground = true };
        thread.Start();
    }

    private void Run()
    {
        current = this;
        try
        {
            IEnumerator steps = Do();
            while (steps != null && !GGFPMIAIKKO.WaitOne(0) && steps.MoveNext())
            {
            }
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.LogException(ex);
        }
    }

    public virtual void Dispose()
    {
        GGFPMIAIKKO.Set();
        if (thread != null && thread != Thread.CurrentThread) thread.Join();
        thread = null;
    }
}
