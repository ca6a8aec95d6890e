using System;
using System.Threading;
using System.Threading.Tasks;

using Proxy.Mono.Utility.EvvorioLog;
using Nito.AsyncEx;

namespace Proxy.Mono.Transport.EvvorioNetClient
{
    /// <summary>
    /// Bounded in-memory byte pipe: writers block while the ring is full, readers block while it is
    /// empty, and one cancel signal wakes all waiters.
    /// </summary>
    public class RingBufferStream : System.IO.Stream, IBandwidthControl
    {
        private int readTimeout = Timeout.Infinite;

        /// <summary>
        /// Default ring size when the constructor is given no capacity.
        /// </summary>
        private const int DefaultCapacity = 0x1000; // 4 KB

        private int ringCapacity;
        private byte[] ring;

        private int currentSize; // Stream length
        private int rpos; // Ring read position
        private int wpos; // Ring write position
        /// <summary>
        /// Counts every byte ever read and never wraps; Position reports it.
        /// </summary>
        private Int64 streamReadPosition; // Stream read position ( for debugging purpose )

        private object thisLock = new Object();

        /// <summary>
        /// Each condition has an async event and a wait-handle twin so sync and async callers see
        /// the same signals.
        /// </summary>
        private AsyncManualResetEvent dataWrittenEventAsync;
        private AsyncManualResetEvent dataReadEventAsync;
        private AsyncManualResetEvent bufferIsEmptyEventAsync;
        private AsyncManualResetEvent cancellationEventAsync;

        private AutoResetEvent dataWrittenEvent;
        private AutoResetEvent dataReadEvent;
        private ManualResetEvent bufferIsEmptyEvent;
        private EventWaitHandle cancellationEvent;

        // Bandwidth Limitation
        private SendRateControl sendRateControl = new SendRateControl();

        private InstanceLogger instanceLogger = null;

        public RingBufferStream(int capacity = DefaultCapacity)
        {
            Log.WriteInfo(LogBits.CONNECTING, "RingBufferStream Created with capacity: {0}", capacity);

            ringCapacity = capacity;
            ring = new byte[ringCapacity];
            currentSize = 0;
            rpos = 0;
            wpos = 0;
            streamReadPosition = 0;
            readTimeout = Timeout.Infinite;

            dataWrittenEventAsync = new AsyncManualResetEvent();
            dataReadEventAsync = new AsyncManualResetEvent();
            // The buffer starts empty, so flushes complete immediately until the first write.
            bufferIsEmptyEventAsync = new AsyncManualResetEvent(true);
            cancellationEventAsync = new AsyncManualResetEvent();

            // Auto-reset events release one blocked reader or writer per signal.
            dataWrittenEvent = new AutoResetEvent(false);
            dataReadEvent = new AutoResetEvent(false);
            bufferIsEmptyEvent = new ManualResetEvent(true);
            cancellationEvent = new EventWaitHandle(false,EventResetMode.ManualReset);
        }

        #region Sync API

        public override bool CanRead
        {
            get { return true; }
        }
        
        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            get { return true; }
        }
        
        public override void Flush()
        {
            // Returns when the buffer drains or cancellation is signalled, whichever comes first,
            // with no timeout.
            if (WaitHandle.WaitAny(new WaitHandle[] { bufferIsEmptyEvent, cancellationEvent }) == 1)
            {
                Log.WriteInfo(LogBits.CONNECTING, "Flush cancelled ( currentSize={0} )", currentSize);
                return;
            }
            // currentSize is read without the lock here, so the logged value may already be out of
            // date.
            if (currentSize != 0)
                Log.WriteDebug(LogBits.COMMUNICATION_BUFF, "Flush finished ( currentSize={0} )", currentSize);            
        }

        /// <summary>
        /// Flush the stream in the given interval.
        /// </summary>
        /// <param name="millisecondsTimeout">The maximum amount of time to wait for flush, or infinite (-1) for no timeout.</param>
        public void Flush(int millisecondsTimeout)
        {
            // WaitAny returns index 1 for cancellation and WaitTimeout if the interval runs out;
            // neither is reported to the caller.
            int Index = WaitHandle.WaitAny(new WaitHandle[] { bufferIsEmptyEvent, cancellationEvent }, millisecondsTimeout);
            if (Index == 1)
            {
                Log.WriteInfo(LogBits.CONNECTING, "Flush cancelled ( currentSize={0} )", currentSize);
                return;
            }
            else if (Index == WaitHandle.WaitTimeout)
            {
                Log.WriteInfo(LogBits.CONNECTING, "Flush timed out ( currentSize={0} )", currentSize);
                return;
            }
            if (currentSize != 0)
                Log.WriteDebug(LogBits.COMMUNICATION_BUFF, "Flush finished ( currentSize={0} )", currentSize);
        }

        #endregion
        #region Async API

        public override async Task FlushAsync(CancellationToken cancellationToken = new CancellationToken())
        {
            // The token only ends the buffer-empty wait; the cancellation event is raced against
            // it separately.
            var bufferIsEmptyEventTask = bufferIsEmptyEventAsync.WaitAsync().Attach(cancellationToken);

            // If the token fires, the attached task finishes first and awaiting it throws
            // OperationCanceledException.
            if (bufferIsEmptyEventTask == await Task.WhenAny(bufferIsEmptyEventTask, cancellationEventAsync.WaitAsync()))
            {
                await bufferIsEmptyEventTask;
                Log.WriteDebug(LogBits.CONNECTING, "FlushAsync finished ( currentSize={0} )", currentSize);
            }
            else
            {
                Log.WriteInfo(LogBits.CONNECTING, "FlushAsync cancelled ( currentSize={0} )", currentSize);
            }
        }

        #endregion

        public override long Length
        {
            get { lock (thisLock) { return currentSize; } }
        }

        public override long Position
        {
            get { lock (thisLock) { return streamReadPosition; } }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Read and ReadAsync copy this once on entry, so a change made during a call only affects
        /// later calls.
        /// </summary>
        public override int ReadTimeout // Only set before any call - After call are not taken under account
        {
            get { lock (thisLock) { return readTimeout; } }
            set { lock (thisLock) { readTimeout = value; } }
        }

        /// <summary>
        /// Restarts the token bucket with the new bandwidth; passing -1 turns throttling off.
        /// </summary>
        public void SetBandwidth(int currentBandwidth) // NOTE: Should be called before any read or write because of internal token base implementation 
        {
            sendRateControl.Init(currentBandwidth);
        }

        /// <summary>
        /// Reads up to count bytes from ring buffer into the given buffer.
        /// NOTE: This method will block until at least one byte is available.
        /// EXCEPTIONS: TimeoutException
        ///             ObjectDisposedException (not implemented),
        ///             IOException (not implemented),
        ///             NotSupportedException (not implemented),
        ///             InvalidOperationException (not implemented).
        /// </summary>
        /// <param name="buffer">Byte array to copy data to.</param>
        /// <param name="offset">Position in the destination buffer to begin copying bytes to.</param>
        /// <param name="count">Maximum number of bytes to copy from the buffer.</param>
        /// <returns>The number of bytes actually read.</returns>
        public override int Read(byte[] buffer, int offset, int count) // This method will block till there are some byte to return.
        {
            // Returns at once for a zero count so a read never blocks when nothing is asked for.
            if (count == 0)
                return 0;

            int timeout = ReadTimeout;

            Monitor.Enter(thisLock);

            // A loop is needed because another reader may take the data between the signal and
            // getting the lock back.
            while (currentSize == 0) // If there are no data to read, wait for data to be written.
            {
                // The lock is released while waiting so writers can add data.
                Monitor.Exit(thisLock);
                int WHIndex = WaitHandle.WaitAny(new WaitHandle[] { dataWrittenEvent, cancellationEvent }, timeout);
                if (WHIndex == WaitHandle.WaitTimeout)
                {
                    Log.WriteDebug(LogBits.CONNECTING, "RingBuffer stream reading timeout.");
                    throw new TimeoutException("RingBuffer stream reading timeout.");
                }
                else if (WHIndex == 1)
                {
                    Log.WriteInfo(LogBits.CONNECTING, "Read cancelled ( currentSize={0} )", currentSize);
                    // A cancelled read returns 0, which stream callers treat as end of stream.
                    return 0;
                }
                Monitor.Enter(thisLock);
            }

            {
                // The lock is held, so currentSize cannot change between the emptiness check and
                // the copy.
                var res = ReadInternal(buffer, offset, count);
                Monitor.Exit(thisLock);
                return res;
            }
        }

        public override async Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken = new CancellationToken())
        {
            if (count == 0)
                return 0;

            int timeout = ReadTimeout;

            Monitor.Enter(thisLock);

            while (currentSize == 0) // If there are no data to read, wait for data to be written.
            {
                Monitor.Exit(thisLock);
                try
                {
                    // With the default infinite timeout, FromMilliseconds(-1) yields the
                    // infinite-wait TimeSpan.
                    var dataWrittenEventTask = dataWrittenEventAsync.WaitAsync()
                                                                    .TimeoutAfter(TimeSpan.FromMilliseconds(timeout))
                                                                    .Attach(cancellationToken);
                    var cancellationEventTask = cancellationEventAsync.WaitAsync();

                    if (cancellationEventTask == await Task.WhenAny(dataWrittenEventTask, cancellationEventTask))
                    {
                        Log.WriteInfo(LogBits.CONNECTING, "Read cancelled ( currentSize={0} )", currentSize);
                        // Sets the data-written event again so other async readers waiting on it
                        // also wake, but the finally block resets it straight away.
                        dataWrittenEventAsync.Set();
                        return 0;
                    }
                    // Awaiting the task again rethrows its timeout or token cancellation, which a
                    // completed WhenAny does not.
                    await dataWrittenEventTask; // Task can raise an exception we want to propagate { TimeoutException }  
                }
                catch (TimeoutException)
                {
                    Log.WriteDebug(LogBits.CONNECTING, "RingBuffer stream reading timeout.");
                    throw new TimeoutException("RingBuffer stream reading timeout.");
                }
                finally
                {
                    // Both events are reset because they stay set after a signal, and a stale
                    // signal would spin this loop.
                    dataWrittenEvent.Reset();
                    dataWrittenEventAsync.Reset();   // NOTE: This is to reset event that were signaled by returnig after completing all operation 
                }
                Monitor.Enter(thisLock);
            }

            {
                var res = ReadInternal(buffer, offset, count);
                Monitor.Exit(thisLock);
                return res;
            }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // Throttling happens once for the whole count before any copying, not per chunk
            // copied.
            if (!sendRateControl.WaitToSendNextChunk(count, cancellationEvent))
            {
                Log.WriteInfo(LogBits.CONNECTING, "Write cancelled ( bytesLeft={0} )", count);
                // If cancelled while throttled, nothing is written and the caller is not told.
                return;
            }

            int bytesCopied = 0;
            int bytesLeft = count;
            bool lockTaken = false;

            try
            {
                do
                {
                    // lockTaken lets the finally block release the lock if WriteInternal throws
                    // while it is held.
                    Monitor.Enter(thisLock, ref lockTaken);
                    int bytes = WriteInternal(buffer, offset + bytesCopied, count - bytesCopied);
                    bytesCopied += bytes;
                    bytesLeft -= bytes;
                    Monitor.Exit(thisLock);
                    lockTaken = false;
                    // The ring is full, so wait for a reader to free space; a cancel here leaves
                    // the data partly written.
                    if (bytes == 0 && bytesLeft > 0)   // Wait till there is some space in the ring buffer. 
                    {
                        if (WaitHandle.WaitAny(new WaitHandle[] { dataReadEvent, cancellationEvent }) == 1)
                        {
                            Log.WriteInfo(LogBits.CONNECTING, "Write cancelled ( bytesLeft={0} )", bytesLeft);
                            return;
                        }
                    }
                } while (bytesLeft > 0);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(thisLock);
            }
        }

        public override async Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken = new CancellationToken())
        {
            if (!await sendRateControl.WaitToSendNextChunkAsync(count, cancellationEventAsync, cancellationToken))
            {
                Log.WriteInfo(LogBits.CONNECTING, "Write cancelled ( bytesLeft={0} )", count);
                return;
            }

            int bytesCopied = 0;
            int bytesLeft = count;
            bool lockTaken = false;

            try
            {
                // A cancellation returns with only part of the data written, and the caller is not
                // told how much.
                do // NOTE: This function can return half written if restricting the speed of data sending
                {
                    Monitor.Enter(thisLock, ref lockTaken);
                    int bytes = WriteInternal(buffer, offset + bytesCopied, count - bytesCopied);
                    bytesCopied += bytes;
                    bytesLeft -= bytes;
                    Monitor.Exit(thisLock);
                    lockTaken = false;                    
                    if (bytes == 0 && bytesLeft > 0)   // Wait till there is some space in the ring buffer. 
                    {
                        try
                        {
                            // If the token is cancelled, the attached task ends first and
                            // awaiting it throws OperationCanceledException.
                            Task dataReadEventTask = dataReadEventAsync.WaitAsync().Attach(cancellationToken);
                            Task cancellationEventTask = cancellationEventAsync.WaitAsync();
                            if (cancellationEventTask == await Task.WhenAny(dataReadEventTask, cancellationEventTask))
                            {
                                Log.WriteInfo(LogBits.CONNECTING, "Write cancelled ( bytesLeft={0} )", bytesLeft);
                                return;
                            }
                            await dataReadEventTask;
                        }
                        finally
                        {
                            // Resets both read signals so the next wait needs a fresh read.
                            dataReadEvent.Reset();
                            dataReadEventAsync.Reset();
                        }
                    }
                } while (bytesLeft > 0);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(thisLock);
            }
        }

        public override long Seek(long offset, System.IO.SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                dataWrittenEvent.Dispose();
                dataReadEvent.Dispose();
                bufferIsEmptyEvent.Dispose();
                cancellationEvent.Dispose();
            }
            base.Dispose(disposing);
        }
        
        #region Private Methods

        /// <summary>
        /// Caller must hold thisLock and make sure currentSize is above zero; copies from rpos and
        /// wraps to index 0 at most once.
        /// </summary>
        private int ReadInternal(byte[] buffer, int offset, int count)
        {
            int bytesCopied = 0;

            // Restrict count by currentSize and buffer size
            count = Math.Min(count, currentSize);
            // Example: capacity 4096, rpos 4000, 200 bytes wanted: 96 bytes come from the end of
            // the ring, then 104 from the start.
            count = Math.Min(count, buffer.Length - offset);

            // Copy the data from first part of the ring
            int bytesToCopy = ringCapacity - rpos;
            bytesToCopy = Math.Min(bytesToCopy, count);
            Buffer.BlockCopy(ring, rpos, buffer, offset, bytesToCopy);
            rpos += bytesToCopy;
            bytesCopied = bytesToCopy;
            // If the copy ended exactly at the end of the ring, rpos wraps to 0 here.
            rpos %= ringCapacity;  // It is already within buffer range if nothing left to copy

            // Copy the data from second part of the ring if wrapped
            int bytesLeftToCopy = count - bytesToCopy;
            if (bytesLeftToCopy > 0)
            {
                rpos = 0;
                Buffer.BlockCopy(ring, rpos, buffer, offset + bytesToCopy, bytesLeftToCopy);
                rpos += bytesLeftToCopy;
                bytesCopied += bytesLeftToCopy;
            }

            // Signal event only if was full
            if (ringCapacity == currentSize)
            {
                // Writers wait only when the ring is full, so a signal is needed only if it was
                // full before this read.
                dataReadEvent.Set(); // Signal that place in the buffer will be freed
                dataReadEventAsync.Set();
            }

            // Adjust the data left in the buffer.
            currentSize -= bytesCopied;

            // Signal if buffer is empty
            if (currentSize == 0)
            {
                bufferIsEmptyEvent.Set();
                bufferIsEmptyEventAsync.Set();
            }

            // Update Read Stream position ( for debugging ) - Protected by the lock    
            streamReadPosition += bytesCopied;

            // Returns the bytes read
            return bytesCopied;
        }

        /// <summary>
        /// Caller must hold thisLock. Writes one contiguous run, so a write that wraps needs a
        /// second call; returns 0 when the ring is full.
        /// </summary>
        private int WriteInternal(byte[] buffer, int offset, int count)
        {
            // Restrict to space available in ring buffer
            int bytesLeftToCopy = Math.Min(ringCapacity - wpos, count);
            // Limited both by the space up to the end of the array and by the free space in the
            // ring.
            bytesLeftToCopy = Math.Min(ringCapacity - currentSize, bytesLeftToCopy);
            if (bytesLeftToCopy > 0)
            {
                Buffer.BlockCopy(buffer, offset, ring, wpos, bytesLeftToCopy);
                currentSize += bytesLeftToCopy;
                wpos = (wpos + bytesLeftToCopy) % ringCapacity;
                offset += bytesLeftToCopy;

                dataWrittenEvent.Set(); // Signal that buffer is not empty anymore 
                dataWrittenEventAsync.Set();

                bufferIsEmptyEvent.Reset(); // Announce that buffer is not empty anymore
                bufferIsEmptyEventAsync.Reset();

            }

            // Returns the bytes written
            return bytesLeftToCopy;
        }

        #endregion
        #region Disconnection Support

        /// <summary>
        /// Stays set until ResetCancel, so every blocking call returns at once in the meantime.
        /// </summary>
        public void CancelCurrentOperations()
        {
            lock (thisLock)
            {
                Log.WriteInfo(LogBits.CONNECTING, "CancelCurrentOperations called");
                cancellationEvent.Set(); // Signal that it is time to clean current operation
                cancellationEventAsync.Set();
            }
        }

        public void ResetCancel()
        {
            lock (thisLock)
            {
                Log.WriteInfo(LogBits.CONNECTING, "ResetCancel called");
                cancellationEvent.Reset();
                cancellationEventAsync.Reset();
            }
        }

        #endregion

        private InstanceLogger Log
        {
            get
            {
                if (instanceLogger == null)
                    instanceLogger = new InstanceLogger(Debug.Log, this);
                return instanceLogger;
            }
        }
    }
}
