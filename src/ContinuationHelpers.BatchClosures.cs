/*
 * Observers add their stored item to a shared, locked buffer and fire the batch callback at
 * BatchSize; Forwarder turns that callback into a parameterless Handler call.
 */
using System;
using System.Collections.Generic;

public static partial class ContinuationHelpers
{
	private sealed class Forwarder
	{
		public Action Handler;
		internal void Notify(IEnumerable<BatchItem> items)
		{
			// The batch contents are dropped; only the signal passes on.
			Handler.Invoke();
		}
	}
	private sealed class BatchState
	{
		public object SyncRoot;
		public List<BatchItem> Buffer;
		public int BatchSize;
		public Action<IEnumerable<BatchItem>> OnBatchReady;
	}
	private sealed class BatchItemObserver
	{
		public BatchItem Item;
		public BatchState Batch;
		internal void Accept(BatchItem result)
		{
			lock (Batch.SyncRoot)
			{
				Batch.Buffer.Add(Item);
				// With equality, this fires only when the count first reaches BatchSize, and
				// passes the live buffer while the lock is held.
				if (Batch.Buffer.Count == Batch.BatchSize)
				{
					Batch.OnBatchReady.Invoke(Batch.Buffer);
				}
			}
		}
	}
}
