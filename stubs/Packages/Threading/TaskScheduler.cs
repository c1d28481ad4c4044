// Stand-in for the renamed UnityThreading task distributor: a shared queue that worker loops fill their contexts from.
using System;
using System.Collections.Generic;
using System.Threading;

public class TaskScheduler : IDisposable
{
    private static TaskScheduler main;
    private readonly Queue<BatchItem> tasks = new Queue<BatchItem>();
    private readonly ManualResetEvent newData = new ManualResetEvent(false);
    private readonly List<WorkerLoop> workers = new List<WorkerLoop>();

    public TaskScheduler(int workerCount)
    {
        for (int i = 0; i < workerCount; i++)
        {
            WorkerLoop worker = new WorkerLoop("TaskWorker" + i, this);
            workers.Add(worker);
            worker.Start();
        }
    }

    // The scheduler a task's Run() uses when none is given.
    internal static TaskScheduler Main
    {
        get
        {
            if (main == null) Interlocked.CompareExchange(ref main, new TaskScheduler(Math.Max(1, Environment.ProcessorCount)), null);
            return main;
        }
    }

    // Signalled while tasks wait in the queue.
    public WaitHandle BPFFICNOHIB
    {
        get { return newData; }
    }

    internal void Enqueue(BatchItem task)
    {
        lock (tasks)
        {
            tasks.Enqueue(task);
            newData.Set();
        }
    }

    // Hands one waiting task to the context.
    public void FillTasks(TaskContext context)
    {
        lock (tasks)
        {
            if (tasks.Count > 0) context.AddTask(tasks.Dequeue());
            if (tasks.Count == 0) newData.Reset();
        }
    }

    public void Dispose()
    {
        foreach (WorkerLoop worker in workers) worker.Dispose();
        workers.Clear();
        if (main == this) main = null;
    }
}
