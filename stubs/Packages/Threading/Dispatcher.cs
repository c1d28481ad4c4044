// Stand-in for the renamed UnityThreading dispatcher: a queue of tasks that its owner processes one at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

public class Dispatcher : IDisposable
{
    private readonly Queue<BatchItem> tasks = new Queue<BatchItem>();
    private int running;

    public BatchItem Dispatch(Action action)
    {
        BatchItem task = new ActionItem(action);
        AddTask(task);
        return task;
    }

    internal void AddTask(BatchItem task)
    {
        lock (tasks) tasks.Enqueue(task);
    }

    public int MIKAMEOEGHG
    {
        get { lock (tasks) return tasks.Count; }
    }

    public bool IsDrained
    {
        get { lock (tasks) return tasks.Count == 0 && running == 0; }
    }

    public bool ProcessNextTask()
    {
        BatchItem task;
        lock (tasks)
        {
            if (tasks.Count == 0) return false;
            task = tasks.Dequeue();
            running++;
        }
        try
        {
            task.Execute();
        }
        finally
        {
            lock (tasks) running--;
        }
        return true;
    }

    public virtual void Dispose()
    {
        lock (tasks)
        {
            foreach (BatchItem task in tasks) task.Abort();
            tasks.Clear();
        }
    }

    private sealed class ActionItem : BatchItem
    {
        private readonly Action action;

        public ActionItem(Action action)
        {
            this.action = action;
        }

        protected override IEnumerator Do()
        {
            action();
            return null;
        }
    }
}

// Stand-in for the dispatcher a thread owns (the one a worker loop drains); optionally the thread's current one.
public class TaskContext : Dispatcher
{
    [ThreadStatic] private static TaskContext current;

    public TaskContext(bool setThreadDefaults)
    {
        if (setThreadDefaults) current = this;
    }

    // The calling thread's context, or null.
    public static TaskContext DAOEDCCODKI
    {
        get { return current; }
    }

    public override void Dispose()
    {
        base.Dispose();
        if (current == this) current = null;
    }
}
