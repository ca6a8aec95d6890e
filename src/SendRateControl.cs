/*
 * Paces writes with a token bucket. Each token allows ChunkSize bytes, tokens accrue at
 * CurrentBandwidth / ChunkSize per second, and the bucket holds about FillRate milliseconds'
 * worth. Callers ask WaitToSendNextChunk or its async form before sending.
 * CalculateTimeAndTokensForData charges tokens under a lock and returns how long to wait, and the
 * wait methods then sleep that long unless cancelled. Until Init runs with a restricted bandwidth,
 * no wait is requested.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Nito.AsyncEx;

namespace Proxy.Mono.Transport.EvvorioNetClient
{
    public class SendRateControl
    {
        public const int DEFAULT_BUCKET_FILL_RATE = 300; // 300 ms.
        public const int DEFAULT_CHUNK_SIZE = 240; // Using pix size by comm buffer granularity of 240 bytes 

        private object ThisLock = new object();

        public SendRateControl()
        {
            Inited = false;
            CurrentBandwidth = BandwidthDef.UNRESTRICTED_BANDWIDTH;
        }

        public void Init(int currentBandwidth,int chunkSize = DEFAULT_CHUNK_SIZE, int fillRate = DEFAULT_BUCKET_FILL_RATE)
        {
            lock (ThisLock)
            {
                CurrentBandwidth = currentBandwidth;
                ChunkSize = chunkSize;
                FillRate = fillRate;

                if (CurrentBandwidth == BandwidthDef.UNRESTRICTED_BANDWIDTH)
                {
                    TokensInTheBucket = 0;
                    Timestamp = DateTime.MinValue;
                    OneTokenTimeslotMs = 0;
                    BorrowedTokens = 0;
                }
                else
                {                    
                    // For example, bandwidth 24000 with chunk 240 gives 100 tokens a second and a
                    // 10 ms timeslot per token.
                    double TokensInSec = (double)CurrentBandwidth / ChunkSize;
                    OneTokenTimeslotMs = 1000 / TokensInSec;
                    // The bucket starts full, holding the tokens that accrue in one FillRate
                    // period.
                    TokensInTheBucket = TokensCapacity = (int)Math.Floor(TokensInSec/(1000.0/FillRate));
                } 

                Inited = true;                
            }
        }

        public bool WaitToSendNextChunk(int dataSize, WaitHandle cancellationEvent)
        {
            if (dataSize <= 0)
                return true;
            int TimeToWaitMs = CalculateTimeAndTokensForData(dataSize);
            if (TimeToWaitMs == 0)
                return true;
            // Returns false when the cancellation event is signalled before the wait ends. Tokens
            // were already charged, so a cancelled wait still uses them.
            if (cancellationEvent.WaitOne(TimeToWaitMs))
                return false;
            return true;
        }

        public async Task<bool> WaitToSendNextChunkAsync(int dataSize, AsyncManualResetEvent cancellationEventAsync, CancellationToken cancellationToken)
        {
            if (dataSize <= 0)
                return true;                
            int TimeToWaitMs = CalculateTimeAndTokensForData(dataSize);
            if (TimeToWaitMs == 0)
                return true;
            // If the token is cancelled, the attached delay finishes first; awaiting it throws
            // OperationCanceledException.
            Task DelayTask = Task.Delay(TimeToWaitMs).Attach(cancellationToken);
            // If the cancellation event wins the race, this returns false without awaiting the
            // delay.
            if (DelayTask != await Task.WhenAny(DelayTask, cancellationEventAsync.WaitAsync()))
                return false;
            await DelayTask;
            return true;
        }

        private int CalculateTimeAndTokensForData(int dataSize)
        {
            lock(ThisLock) // Not expected to wait - but just in case
            {
                if (!Inited || CurrentBandwidth == BandwidthDef.UNRESTRICTED_BANDWIDTH)
                    return 0;

                AccumulateNewTokens(); 

                // Sizes round up to whole chunks, so 1000 bytes with chunk 240 needs 5 tokens.
                int TokensToDecrement = (int)Math.Ceiling((double)dataSize/ChunkSize);

                if (TokensInTheBucket >= TokensToDecrement)
                {
                    TokensInTheBucket -= TokensToDecrement;
                    LastTimeWait = 0;
                    return 0;
                }

                int TokensLeftInSend = TokensToDecrement-TokensInTheBucket;
                // With 2 tokens in the bucket, 3 are missing, and at a 10 ms timeslot the caller
                // waits 30 ms.
                int TimeToWaitMs = (int)Math.Ceiling(OneTokenTimeslotMs*TokensLeftInSend); 

                // Limit to max sleep time  
                if (TimeToWaitMs > 1000)
                {
                    // Waits longer than one second are capped, and both the bucket and the
                    // borrowed count are cleared.
                    TimeToWaitMs = 1000;
                    TokensInTheBucket = 0;
                    BorrowedTokens = 0;
                    LastTimeWait = TimeToWaitMs;
                    return TimeToWaitMs;
                }

                // Never sleep less than timeslot of 15 ms exception if borrowed already to avoid very small chunks sending
                // This it to pospone of sending small chunk by 15 ms only
                if (TimeToWaitMs < 15 && BorrowedTokens+TokensLeftInSend < TokensCapacity/3)
                {
                    // A wait under 15 ms is skipped by borrowing the missing tokens, as long as
                    // total borrowing stays below a third of the capacity. AccumulateNewTokens
                    // repays these from later tokens.
                    TokensInTheBucket = 0;
                    BorrowedTokens += TokensLeftInSend;
                    LastTimeWait = 0;
                    return 0;  // By this optimization we will reach almost no limitation in case of low and average bandwidth  
                }

                // Wait for the token to accumulate
                TokensInTheBucket = 0;
                // LastTimeWait lets the next accumulation leave out this wait, since the tokens
                // earned during it are spent here.
                LastTimeWait = TimeToWaitMs;
                return TimeToWaitMs;    
            }
        }

        private void AccumulateNewTokens()
        {
            // The first call only records the time, so the tokens set by Init are the starting
            // balance.
            if (Timestamp != DateTime.MinValue)
            {
                TimeSpan PassedTime = DateTime.Now - Timestamp;

                // Elapsed time minus the last wait is divided by the timeslot and rounded down; 55
                // ms after a 30 ms wait at 10 ms per token gives 2 new tokens.
                int NewTokens = (int)Math.Floor((PassedTime.TotalMilliseconds - LastTimeWait)/OneTokenTimeslotMs);

                TokensInTheBucket = Math.Min(TokensCapacity, TokensInTheBucket + NewTokens);

                // Borrowed tokens are repaid first from the refreshed bucket, fully or as far as
                // it allows.
                if (BorrowedTokens != 0)
                {
                    if (TokensInTheBucket >= BorrowedTokens)
                    {
                        TokensInTheBucket -= BorrowedTokens;
                        BorrowedTokens = 0;
                    }
                    else
                    {
                        BorrowedTokens -= TokensInTheBucket;
                        TokensInTheBucket = 0;
                    }
                }
            }

            Timestamp = DateTime.Now;            
        }

        private bool   Inited            { get; set; }
        private int    CurrentBandwidth  { get; set; }
        private int    ChunkSize         { get; set; }
        private int    FillRate          { get; set; }
        private int    TokensCapacity    { get; set; }
        private double OneTokenTimeslotMs{ get; set; }

        private int    TokensInTheBucket { get; set; }
        private int    BorrowedTokens    { get; set; }
        private int    LastTimeWait      { get; set; }
        private DateTime Timestamp       { get; set; }
    }
}
