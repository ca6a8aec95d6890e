/*
 * Exercises RingBufferStream as a blocking pipe between a writer and a reader. It covers writes
 * larger than the ring that finish while a reader drains them, and read timeouts. It also covers
 * cancellation that wakes blocked readers, Flush waiting until the ring is empty, bandwidth
 * pacing, and cancellation tokens on async calls.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Proxy.Mono.Transport.EvvorioNetClient;
using Xunit;

namespace EvvorioNetClient.Tests
{
    public class RingBufferStreamTests
    {
        /// <summary>
        /// 1000 bytes whose values follow i*7 modulo 256, so any reordered or lost byte changes the
        /// result.
        /// </summary>
        private static readonly byte[] Data = Enumerable.Range(0, 1000).Select(i => (byte)(i * 7)).ToArray();

        [Fact]
        public void WriteLargerThanTheRingComesOutWholeAndInOrder()
        {
            var stream = new RingBufferStream(64);
            // 1000 bytes into a 64-byte ring: the write runs on another task, because it can only
            // finish as the loop below reads.
            Task writer = Task.Run(() => stream.Write(Data, 0, Data.Length));

            var result = new MemoryStream();
            byte[] buffer = new byte[50];
            // Only the count Read returns is copied, since it may be less than the buffer.
            while (result.Length < Data.Length)
                result.Write(buffer, 0, stream.Read(buffer, 0, buffer.Length));

            // The bounded wait makes a stuck writer fail instead of hanging the run.
            Assert.True(writer.Wait(5000));
            Assert.Equal(Data, result.ToArray());
        }

        [Fact]
        public async Task AsyncWriteLargerThanTheRingComesOutWholeAndInOrder()
        {
            var stream = new RingBufferStream(64);
            Task writer = stream.WriteAsync(Data, 0, Data.Length);

            var result = new MemoryStream();
            byte[] buffer = new byte[50];
            while (result.Length < Data.Length)
                result.Write(buffer, 0, await stream.ReadAsync(buffer, 0, buffer.Length));

            await writer;
            Assert.Equal(Data, result.ToArray());
        }

        [Fact]
        public async Task ReadTimeoutOnAnEmptyRingThrows()
        {
            var stream = new RingBufferStream { ReadTimeout = 50 };

            // With nothing written, both sync and async reads wait 50 ms and throw
            // TimeoutException.
            Assert.Throws<TimeoutException>(() => stream.Read(new byte[10], 0, 10));
            await Assert.ThrowsAsync<TimeoutException>(() => stream.ReadAsync(new byte[10], 0, 10));
        }

        [Fact]
        public async Task CancelWakesABlockedReaderAndResetCancelLetsReadsWaitAgain()
        {
            var stream = new RingBufferStream();
            Task<int> blocked = Task.Run(() => stream.Read(new byte[10], 0, 10));
            Task<int> blockedAsync = stream.ReadAsync(new byte[10], 0, 10);

            // Cancelling makes both blocked reads return 0 rather than throw.
            stream.CancelCurrentOperations();

            Assert.Equal(0, await blocked);
            Assert.Equal(0, await blockedAsync);

            // After ResetCancel a read waits again, so the timeout set next is reached and throws.
            stream.ResetCancel();
            stream.ReadTimeout = 50;
            Assert.Throws<TimeoutException>(() => stream.Read(new byte[10], 0, 10));
        }

        [Fact]
        public void FlushReturnsOnceAReaderEmptiesTheRing()
        {
            var stream = new RingBufferStream();
            stream.Write(Data, 0, 10);

            Task flush = Task.Run(() => stream.Flush());
            // Flush stays blocked for at least 100 ms while 10 bytes remain unread.
            Assert.False(flush.Wait(100));

            // A 20-byte read gets the 10 available bytes, and emptying the ring releases Flush.
            Assert.Equal(10, stream.Read(new byte[20], 0, 20));
            Assert.True(flush.Wait(5000));
        }

        [Fact]
        public async Task BandwidthLetsTheFirstBucketOutAndMakesTheNextWriteWait()
        {
            // 24000 bytes/s in 240-byte chunks fills a bucket of 30 chunks, and no refill covers
            // a write of 100 chunks; the cancellation event, set beforehand, turns any wait into a
            // write that is dropped.
            var stream = new RingBufferStream(0x4000);
            stream.SetBandwidth(24000);
            stream.CancelCurrentOperations();

            // 30 * 240 = 7200 bytes fit the first bucket, so they enter the ring at once; Length
            // counts the unread bytes.
            stream.Write(new byte[30 * 240], 0, 30 * 240);
            Assert.Equal(30 * 240, stream.Length);

            // Each 24000-byte write would have to wait, and the cancellation set above drops it,
            // so Length stays 7200.
            stream.Write(new byte[100 * 240], 0, 100 * 240);
            await stream.WriteAsync(new byte[100 * 240], 0, 100 * 240);
            Assert.Equal(30 * 240, stream.Length);
        }

        [Fact]
        public async Task ACancelledTokenEndsAsyncWritesAndFlushes()
        {
            var paced = new RingBufferStream(0x4000);
            paced.SetBandwidth(24000);
            paced.Write(new byte[30 * 240], 0, 30 * 240);
            // The bucket is used up by the first write, so this 4800-byte write would wait; the
            // already-cancelled token makes it throw and nothing is added.
            await Assert.ThrowsAnyAsync<OperationCanceledException>(
                () => paced.WriteAsync(new byte[20 * 240], 0, 20 * 240, new CancellationToken(true)));
            Assert.Equal(30 * 240, paced.Length);

            var stream = new RingBufferStream(64);
            // 100 bytes into a 64-byte ring with no reader fill the ring and block until the token
            // cancels after 50 ms.
            var cancel = new CancellationTokenSource(50);
            Task write = stream.WriteAsync(Data, 0, 100, cancel.Token);
            // WhenAny against a 5-second delay checks that the cancelled write ended instead of
            // hanging.
            Assert.Same(write, await Task.WhenAny(write, Task.Delay(5000)));
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => write);
            // FlushAsync with the now-cancelled token throws while the ring still holds unread
            // bytes.
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => stream.FlushAsync(cancel.Token));
        }

        [Fact]
        public async Task WithoutBandwidthNothingWaits()
        {
            var stream = new RingBufferStream(0x4000);
            // -1 removes the limit, so two 0x2000-byte writes fill the 0x4000 ring without waiting
            // and the set cancellation drops nothing.
            stream.SetBandwidth(-1);
            stream.CancelCurrentOperations();

            stream.Write(new byte[0x2000], 0, 0x2000);
            await stream.WriteAsync(new byte[0x2000], 0, 0x2000);

            Assert.Equal(0x4000, stream.Length);
        }
    }
}
