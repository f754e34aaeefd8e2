/*
 * Plays audio through an AudioToolbox output queue, using two native buffers that are refilled
 * from a BufferedWaveProvider as the queue finishes each one. A background thread running
 * RunBufferLoop pulls BufferSize chunks from the source IWaveProvider into the buffered provider,
 * then sleeps on the ContinueBuffering event. Each BufferCompleted callback renders the next chunk
 * into the returned buffer, re-enqueues it and wakes that thread. Play primes the queue with
 * one-frame silence buffers plus one audio buffer before starting it. Stop clears pending data and
 * raises PlaybackStopped, posted to the constructing thread's synchronization context when one
 * exists.
 */
using System;
using System.Threading;
using AudioToolbox;

namespace NAudio.Wave
{
    /// <summary>
    /// Implementation of a wave out based on AudioToolbox.AudioQueue.
    /// </summary>
    internal partial class AudioToolboxOutImpl : IDisposable
    {
        /// <summary>
        /// Two native queue buffers, each paired by index (kept in UserData) with a managed staging
        /// array in tempBuffers of the same capacity.
        /// </summary>
        private unsafe AudioQueueBuffer*[] buffers = new AudioQueueBuffer*[2];
        private byte[][] tempBuffers = new byte[2][];

        private bool isDisposed;
        private readonly OutputAudioQueue outputQueue;
        private readonly BufferedWaveProvider bufferedSrc;
        private readonly IWaveProvider audioSrc;
        private bool isPaused;
        /// <summary>
        /// Chunk duration in milliseconds; BufferSize is derived from it.
        /// </summary>
        private readonly int desiredLatencyMs = 100;
        /// <summary>
        /// Captured in the constructor; it is null when the constructing thread has no
        /// SynchronizationContext, and PlaybackStopped is then raised directly on the thread that
        /// calls Stop.
        /// </summary>
        private readonly SynchronizationContext? syncContext;
        /// <summary>
        /// Holds one BufferSize chunk read from audioSrc before it is added to bufferedSrc.
        /// </summary>
        private readonly byte[] bufferedWaveProviderBuffer;
        /// <summary>
        /// Starts signalled; buffer completion, StartBufferThread, Stop and Dispose set it to wake
        /// the buffer loop.
        /// </summary>
        private ManualResetEvent ContinueBuffering = new ManualResetEvent(true);
        private Thread? bufferThread;

        /// <summary>
        /// Buffer size we should allocate, in bytes.
        /// </summary>
        public int BufferSize
        {
            get
            {
                // Whole frames: with 100 ms latency, 44100 Hz and 2 channels of 32-bit float this
                // gives 100 * 44100 / 1000 * 8 = 35280.
                return desiredLatencyMs * audioSrc.WaveFormat.SampleRate / 1000 * audioSrc.WaveFormat.BlockAlign;
            }
        }

        /// <summary>
        /// Playback volume, from 0.0 to 1.0.
        /// </summary>
        public float Volume
        {
            get
            {
                return outputQueue.Volume;
            }
            set
            {
                outputQueue.Volume = value;
            }
        }

        /// <summary>
        /// Raised when playback is stopped.
        /// </summary>
        public event EventHandler<StoppedEventArgs>? PlaybackStopped;

        public unsafe AudioToolboxOutImpl(IWaveProvider audioSrc, BufferedWaveProvider bufferedSrc, OutputAudioQueue aq, string deviceId)
        {
            this.syncContext = SynchronizationContext.Current;

            outputQueue = aq;
            this.bufferedSrc = bufferedSrc;
            this.audioSrc = audioSrc;

            // We have to specify the output device before we allocate any buffers apparently.
            if (deviceId != null)
            {
                MacOS.AudioQueuePatch.SetCurrentDevice(outputQueue, deviceId);

                // Reads the device back to confirm it; a mismatch only writes a warning to
                // standard error, and construction continues.
                if (MacOS.AudioQueuePatch.GetCurrentDevice(outputQueue) != deviceId)
                {
                    Console.Error.WriteLine("WARNING: Audio device did not set (refused by CoreAudio). This is most likely a BRIVOLIX bug and should be reported.");
                }
            }


            outputQueue.BufferCompleted += OutputAudioQueue_BufferCompleted;

            for (var i = 0; i < buffers.Length; i++)
            {
                AudioQueueBuffer* buf;

                // Each staging array below is sized from the capacity the queue reports, not from
                // BufferSize.
                outputQueue.AllocateBuffer(BufferSize, out buf);

                // UserData stores the index, so a completed buffer can find its staging array.
                buf->UserData = i;
                tempBuffers[i] = new byte[buf->AudioDataBytesCapacity];
                buffers[i] = buf;
            }

            bufferedWaveProviderBuffer = new byte[BufferSize];
        }

        public PlaybackState PlaybackState
        {
            get
            {
                // IsRunning takes precedence; isPaused only separates Paused from Stopped when the
                // queue is not running.
                if(outputQueue.IsRunning)
                {
                    return PlaybackState.Playing;
                }
                else if(isPaused)
                {
                    return PlaybackState.Paused;
                }
                else
                {
                    return PlaybackState.Stopped;
                }
            }
        }

        /// <summary>
        /// Refills and re-enqueues the buffer the queue has just finished playing, then wakes the
        /// buffer loop to top up bufferedSrc.
        /// </summary>
        private unsafe void OutputAudioQueue_BufferCompleted(object? sender, BufferCompletedEventArgs e)
        {
            RenderAndEnqueueAudio((AudioQueueBuffer*)e.IntPtrBuffer);
            ContinueBuffering.Set();
        }
        private unsafe void RenderAndEnqueueAudio(AudioQueueBuffer* buffer)
        {
            // A format mismatch between the buffered data and the queue throws before any data is
            // copied.
            if(bufferedSrc.WaveFormat.SampleRate != outputQueue.SampleRate)
            {
                throw new InvalidOperationException("Sample rate did not match output device.");
            }
            if(bufferedSrc.WaveFormat.Channels != outputQueue.DeviceChannels)
            {
                throw new InvalidOperationException("Channel count did not match output device.");
            }
            var bytesToCopy = (int)buffer->AudioDataBytesCapacity;
            var tmpBufferIndex = (int)buffer->UserData;
            var tmpBuffer = tempBuffers[tmpBufferIndex];

            // The count Read returns, capped at the buffer capacity, is what gets copied and
            // enqueued.
            var bytesCopied = bufferedSrc.Read(tmpBuffer, 0, bytesToCopy);
            bytesCopied = Math.Min(bytesCopied, bytesToCopy);

            // Write to the buffer
            fixed (byte* ptr = tmpBuffer)
            {
                AudioQueue.FillAudioData((nint)buffer, 0, (nint)ptr, 0, bytesCopied);
            }
            outputQueue.EnqueueBuffer((nint)buffer, bytesCopied, []);
        }
        /// <summary>
        /// Enqueues the given number of frames of silence (zero bytes, in PCM and float alike), so
        /// the buffer completes at once and is then refilled with audio.
        /// </summary>
        private unsafe void RenderAndEnqueueSilence(AudioQueueBuffer* buffer, int frames)
        {
            // For one frame of 2-channel 32-bit float, BlockAlign is 8, so 8 bytes are cleared and
            // enqueued.
            var bytes = frames * bufferedSrc.WaveFormat.BlockAlign;
            var tmpBuffer = tempBuffers[(int)buffer->UserData];
            Array.Clear(tmpBuffer, 0, bytes);
            fixed (byte* ptr = tmpBuffer)
            {
                AudioQueue.FillAudioData((nint)buffer, 0, (nint)ptr, 0, bytes);
            }
            outputQueue.EnqueueBuffer((nint)buffer, bytes, []);
        }
        public void RunBufferLoop()
        {
            // Discards any stale buffered data before the first fill.
            bufferedSrc.ClearBuffer();
            while (!isDisposed)
            {
                // Fills in BufferSize chunks only while playing, while a whole chunk still fits
                // and while the source still gives data. Otherwise it blocks until signalled. The
                // loop ends once the player is disposed.
                while (PlaybackState == PlaybackState.Playing
                && (bufferedSrc.BufferLength - bufferedSrc.BufferedBytes) >= BufferSize)
                {
                    var read = audioSrc.Read(bufferedWaveProviderBuffer, 0, BufferSize);
                    // At the end of the source, filling stops and the thread waits for the next
                    // signal instead of spinning.
                    if (read == 0) break;
                    bufferedSrc.AddSamples(bufferedWaveProviderBuffer, 0, read);
                }
                // A signal set while filling is not lost: WaitOne returns at once, and Reset then
                // rearms the event for the next pass.
                ContinueBuffering.WaitOne();
                ContinueBuffering.Reset();
            }
        }
        public void StartBufferThread()
        {
            // Signals first, so a loop that is already running wakes too; only the first call
            // creates the thread.
            ContinueBuffering.Set();
            if (bufferThread == null)
            {
                bufferThread = new Thread(RunBufferLoop);
                bufferThread.Start();
            }
        }
        public void Pause()
        {
            // ThrowIfNotOk throws before isPaused is set, so a failed pause leaves the state
            // unchanged.
            var result = outputQueue.Pause();
            result.ThrowIfNotOk("Audio playback pause failed");
            isPaused = true;
        }
        public unsafe void Play()
        {
            // Play on a running queue does nothing.
            if (!outputQueue.IsRunning)
            {
                // Enqueue all buffers before starting the queue.
                for (var i = 0; i < buffers.Length - 1; i++)
                {
                    RenderAndEnqueueSilence(buffers[i], 1);
                }
                // On the last buffer, enqueue audio.
                RenderAndEnqueueAudio(buffers[buffers.Length - 1]);

                var result = outputQueue.Start();
                result.ThrowIfNotOk("Audio playback start failed");
                isPaused = false;

                StartBufferThread();
            }
        }
        public void Stop()
        {
            // Passing true asks the queue to stop immediately rather than after the enqueued
            // buffers play out.
            var result = outputQueue.Stop(true);
            result.ThrowIfNotOk("Audio playback stop failed");
            isPaused = false;
            if (PlaybackStopped != null)
            {
                if (syncContext == null)
                {
                    PlaybackStopped(this, new StoppedEventArgs());
                }
                else
                {
                    syncContext.Post(delegate (object? state)
                    {
                        // Rechecked inside the posted callback, because handlers can change before
                        // it runs.
                        if (PlaybackStopped != null)
                        {
                            PlaybackStopped(this, new StoppedEventArgs());
                        }
                    }, null);
                }
            }
            // Wakes the buffer loop, which finds the state not Playing and waits again; the
            // buffered data is then cleared.
            ContinueBuffering.Set();
            bufferedSrc.ClearBuffer();
        }
        protected virtual unsafe void Dispose(bool disposing)
        {
            if (!isDisposed)
            {
                // Native buffers are freed on both the Dispose and finalizer paths; unsubscribing
                // and disposing the queue happen only from Dispose.
                foreach (var buf in buffers)
                {
                    outputQueue.FreeBuffer((nint)buf);
                }

                if (disposing)
                {
                    outputQueue.BufferCompleted -= OutputAudioQueue_BufferCompleted;
                    outputQueue.Dispose();
                }

                // Set before the signal below, so the woken loop sees it and exits instead of
                // waiting again.
                isDisposed = true;
                // Wakes the buffer loop so that it ends.
                ContinueBuffering.Set();
            }
        }

        ~AudioToolboxOutImpl()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
