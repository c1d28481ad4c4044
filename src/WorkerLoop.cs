/*
 * Runs tasks from its own TaskContext, refilling from the shared TaskScheduler when it runs dry,
 * and blocks until GGFPMIAIKKO or the scheduler's BPFFICNOHIB is signaled.
 */
#pragma warning disable 414

internal sealed class WorkerLoop : AmbientContextHolder
{
	public TaskContext Context;

	private TaskScheduler scheduler;

	public bool IsDrained
	{
		get
		{
			return Context.IsDrained;
		}
	}

	public TaskScheduler Scheduler
	{
		get
		{
			return scheduler;
		}
		private set
		{
			scheduler = value;
		}
	}

	public override void Dispose()
	{
		base.Dispose();
		if (Context != null)
		{
			Context.Dispose();
		}
		// A second Dispose call then skips disposing Context.
		Context = null;
	}

	protected override System.Collections.IEnumerator Do()
	{
		// Checks GGFPMIAIKKO with a zero timeout on each pass, so the check never blocks.
		while (!WaitHandleExtensions.InterWaitOne(GGFPMIAIKKO, 0))
		{
			if (!Context.ProcessNextTask())
			{
				Scheduler.FillTasks(Context);
				// WaitAny returns 0 when GGFPMIAIKKO fired, which ends the loop; otherwise it
				// refills.
				if (Context.MIKAMEOEGHG == 0)
				{
					if (System.Threading.WaitHandle.WaitAny(new System.Threading.WaitHandle[2]
					{
						GGFPMIAIKKO,
						Scheduler.BPFFICNOHIB
					}) == 0)
					{
						break;
					}
					Scheduler.FillTasks(Context);
				}
			}
		}
		return null;
	}

	public WorkerLoop(string name, TaskScheduler taskScheduler)
		: base(name, false)
	{
		Scheduler = taskScheduler;
		Context = new TaskContext(false);
	}
}
