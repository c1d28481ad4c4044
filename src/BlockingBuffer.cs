using System;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// Consumers take messages in the order producers added them.
/// </summary>
public class BlockingBuffer<T> : IDisposable
{

    #region Fields
    
    List<T> messages = new List<T>();

    object setLock = new object();
    object getLock = new object();
    object closeLock = new object();

    private ManualResetEvent readableEvent = new ManualResetEvent(false);
    private ManualResetEvent writableEvent = new ManualResetEvent(true);
    private ManualResetEvent cancelEvent = new ManualResetEvent(false);
    private bool disposed;

    private int capacity;

    #endregion

    #region Public Properties

    public int Capacity {
        get { return capacity; }
        private set { capacity = value; }
    }

    #endregion

    public BlockingBuffer(int bufferSize) {
        if (bufferSize < 1)
            throw new ArgumentOutOfRangeException("bufferSize", "Must be greater or equal to 1.");

        this.Capacity = bufferSize;
    }

    public BlockingBuffer() : this(1){ }

    /// <summary>
    /// publish a message for all consumers.
    /// </summary>
    /// <param name="message">Message to publish.</param>
    /// <param name="timeout">Timeout in milliseconds.</param>
    /// <returns>True, if message was published, false if the timeout was elapsed.</returns>
    public bool Set(T message, int timeout) {
        lock (setLock) {
            if (this.disposed)
                return false;

            // Index 0 is the cancel handle, so a Close wins over a writable buffer and the call
            // returns false without adding.
            var index = WaitHandle.WaitAny(new[] { this.cancelEvent, this.writableEvent }, timeout);
            if (index == WaitHandle.WaitTimeout || index == 0)
                return false;

            messages.Add(message);
            // The batch is released only when it is exactly full: with capacity 3 the first two
            // messages stay invisible to consumers until the third arrives.
            if (messages.Count == this.Capacity) {
                readableEvent.Set();
                writableEvent.Reset();
            }
            return true;
        }
    }

    /// <summary>
    /// publish a message for all consumers. Indefinitely wait while the message is processed.
    /// </summary>
    /// <param name="message">Message to publish.</param>
    /// <returns>True, if the message is published.</returns>
    public bool Set(T message) {
        return Set(message, Int32.MaxValue);
    }

    /// <summary>
    /// The consumers waits or takes a message for process. 
    /// </summary>
    /// <param name="timeout">Timeout in milliseconds.</param>
    /// <param name="defaultValue">If a message is not taked, return default value.</param>
    /// <returns>Taked or default message.</returns>
    public T Get(int timeout, T defaultValue) {
        lock (getLock) {
            if (this.disposed)
                return defaultValue;

            var index = WaitHandle.WaitAny(new[] { this.cancelEvent, this.readableEvent }, timeout);
            if (index == WaitHandle.WaitTimeout || index == 0)
                return defaultValue;
            
            var message = messages[0];
            messages.RemoveAt(0);

            // Producers stay blocked until the whole batch is drained, so the buffer alternates
            // between a filling phase and an emptying phase.
            if (messages.Count == 0)
            {
                writableEvent.Set();
                readableEvent.Reset();
            }

            return message;
        }
    }

    /// <summary>
    /// The consumers waits or takes a message for process. Indefinitely waiting.
    /// </summary>
    /// <returns>Taked message.</returns>
    public T Get() {
        // Int32.MaxValue milliseconds is used as a practically unbounded wait.
        return Get(Int32.MaxValue, default(T));
    }

    /// <summary>
    /// Close the buffer. Waiting producers and consumers return and no further message is passed.
    /// </summary>
    public void Close() {
        lock (closeLock) {
            if (this.disposed)
                return;

            this.cancelEvent.Set();
        }
    }

    public void Dispose() {
        if (this.disposed)
            return;

        // Locks are taken close, get, then set; cancelling first wakes waiters so they release
        // getLock and setLock.
        lock (closeLock) {
            this.cancelEvent.Set();
            lock (getLock) {
                lock (setLock) {
                    // The handles are nulled under every lock, so any later call must check
                    // disposed before touching them.
                    this.readableEvent.Close();
                    this.readableEvent = null;
                    this.writableEvent.Close();
                    this.writableEvent = null;
                    this.cancelEvent.Close();
                    this.cancelEvent = null;
                    this.disposed = true;
                }
            }
        }
    }

    /// <summary>
    /// Waits until the buffer accepts messages, discards the pending ones and changes the buffer size.
    /// </summary>
    /// <param name="newBufferSize">Buffer size.</param>
    public void Resize(int newBufferSize) {
        if (newBufferSize < 1)
            throw new ArgumentOutOfRangeException("newBufferSize", "Must be greater or equal to 1.");

        lock (setLock) {
            if (this.disposed)
                return;

            // Holding setLock while waiting keeps producers out, so the buffer is empty when the
            // size changes.
            var value = WaitHandle.WaitAny(new[] { this.cancelEvent, this.writableEvent });
            // A closed buffer keeps its size and its pending messages.
            if (value == 0)
                return;

            messages.Clear();
            if (newBufferSize != this.Capacity)
                this.Capacity = newBufferSize;
        }
    }

    /// <summary>
    /// The finalizer runs Dispose, which takes locks and closes the handles.
    /// </summary>
    ~BlockingBuffer() {
        Dispose();
    }
}
