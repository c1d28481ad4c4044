public static partial class ContinuationHelpers
{
  /// <summary>
  /// Passes an item on to Handler only when its CMGKDCCMGJH flag is true; other items are dropped
  /// without notice.
  /// </summary>
  private sealed class BulkFlaggedRelay
  {
    public System.Action<BatchItem> Handler;
    internal void ForwardIfFlagged30(BatchItem item)
    {
      if (item.CMGKDCCMGJH)
      {
        Handler.Invoke(item);
      }
    }
  }
  private sealed class ActionInvoker2<T>
  {
    public System.Action Callback;
    /// <summary>
    /// The envelope is ignored, so a parameterless Callback can be used where an Envelope&lt;T&gt;
    /// handler is expected.
    /// </summary>
    internal void InvokeWithEnvelope(Envelope<T> envelope)
    {
      Callback();
    }
  }
  private sealed class DispatchedEnvelopeRelay<T>
  {
    public Dispatcher TargetScheduler;
    public System.Action<Envelope<T>> EnvelopeHandler;
    public Envelope<T> Payload;
    public System.Action CachedCallback;
    internal void InvokePayloadDeferred()
    {
      EnvelopeHandler(Payload);
    }
    /// <summary>
    /// The item is ignored. With no scheduler, the stored Payload is handled at once on the calling
    /// thread; otherwise the work is queued on the scheduler.
    /// </summary>
    internal void DispatchOrInvoke22(BatchItem item)
    {
      if (TargetScheduler == null)
      {
        EnvelopeHandler(Payload);
        return;
      }
      // The delegate is created on first dispatch and reused afterwards, so repeated dispatches
      // allocate no new delegate.
      TargetScheduler.Dispatch(CachedCallback ?? (CachedCallback = InvokePayloadDeferred));
    }
  }
  private sealed class VoidRelay
  {
    public System.Action Callback;
    /// <summary>
    /// The item is discarded so a parameterless Callback fits a BatchItem handler.
    /// </summary>
    internal void InvokeCallback26(BatchItem item)
    {
      Callback();
    }
  }
  private sealed partial class ArgumentRelay
  {
    public System.Action<BatchItem> Continuation;
    internal void RelayArgument7(BatchItem item)
    {
      Continuation(item);
    }
  }
}
