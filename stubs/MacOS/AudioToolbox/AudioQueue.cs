// Stand-in for the AudioToolbox output queue of the macOS bindings: AudioQueue, OutputAudioQueue,
// AudioQueueBuffer, BufferCompletedEventArgs, AudioQueueStatus, AudioQueueProperty and
// AudioQueueDeviceProperty. The queue plays the buffers enqueued to it in real time into nothing,
// raising BufferCompleted as each one has played; where the setting BRIVOLIX_AUDIO_OUT names a file,
// it writes what it was given to play there as a WAV file. Its device properties and current device
// are kept by the native AudioToolbox stand-in (stubs/MacOS/native), keyed by the queue's Handle.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using NAudio.Wave;

namespace AudioToolbox
{
    public enum AudioQueueStatus
    {
        Ok = 0,
        InvalidBuffer = -66687,
        BufferEmpty = -66686,
        DisposalPending = -66685,
        InvalidProperty = -66684,
        InvalidPropertySize = -66683,
        InvalidDevice = -66680,
    }

    public enum AudioQueueProperty : uint
    {
        CurrentDevice = 1634820964, // 'aqcd'
    }

    public enum AudioQueueDeviceProperty : uint
    {
        SampleRate = 1634825074, // 'aqsr'
        NumberChannels = 1634821219, // 'aqdc'
    }

    /// <summary>The head of CoreAudio's AudioQueueBuffer struct.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct AudioQueueBuffer
    {
        public uint AudioDataBytesCapacity;
        public IntPtr AudioData;
        public uint AudioDataByteSize;
        public IntPtr UserData;
    }

    public class BufferCompletedEventArgs : EventArgs
    {
        public BufferCompletedEventArgs(IntPtr audioQueueBuffer)
        {
            IntPtrBuffer = audioQueueBuffer;
        }

        public IntPtr IntPtrBuffer { get; }
    }

    public abstract class AudioQueue : IDisposable
    {
        const string AudioToolboxLibrary = "/System/Library/Frameworks/AudioToolbox.framework/AudioToolbox";

        [DllImport(AudioToolboxLibrary)]
        static extern unsafe AudioQueueStatus AudioQueueGetProperty(IntPtr queue, AudioQueueDeviceProperty id, void* data, ref int dataSize);

        [DllImport(AudioToolboxLibrary)]
        static extern AudioQueueStatus AudioQueueDispose(IntPtr queue, byte immediate);

        protected readonly object gate = new object();
        readonly HashSet<IntPtr> allocatedBuffers = new HashSet<IntPtr>();
        IntPtr handle;

        protected AudioQueue()
        {
            // A unique native address for the native stand-in to key this queue on.
            handle = Marshal.AllocHGlobal(1);
        }

        public IntPtr Handle => handle;

        /// <summary>
        /// Nothing in this stub reads this value, so the WAV output is not scaled by it, unlike the
        /// bindings, where setting Volume sets the queue's volume parameter and scales what it
        /// plays.
        /// </summary>
        public float Volume { get; set; } = 1.0f;

        /// <summary>Sample rate of the queue's current device.</summary>
        public unsafe double SampleRate
        {
            get
            {
                double rate;
                int size = sizeof(double);
                GetDeviceProperty(AudioQueueDeviceProperty.SampleRate, &rate, ref size);
                return rate;
            }
        }

        /// <summary>Output channel count of the queue's current device.</summary>
        public unsafe int DeviceChannels
        {
            get
            {
                uint channels;
                int size = sizeof(uint);
                GetDeviceProperty(AudioQueueDeviceProperty.NumberChannels, &channels, ref size);
                return (int)channels;
            }
        }

        unsafe void GetDeviceProperty(AudioQueueDeviceProperty property, void* data, ref int size)
        {
            var status = AudioQueueGetProperty(handle, property, data, ref size);
            if (status != AudioQueueStatus.Ok) throw new InvalidOperationException($"AudioQueueGetProperty {property}: {status}");
        }

        public unsafe AudioQueueStatus AllocateBuffer(int bufferSize, out AudioQueueBuffer* audioQueueBuffer)
        {
            var buffer = (AudioQueueBuffer*)Marshal.AllocHGlobal(sizeof(AudioQueueBuffer));
            *buffer = new AudioQueueBuffer
            {
                AudioDataBytesCapacity = (uint)bufferSize,
                AudioData = Marshal.AllocHGlobal(bufferSize),
            };
            lock (gate) allocatedBuffers.Add((IntPtr)buffer);
            audioQueueBuffer = buffer;
            return AudioQueueStatus.Ok;
        }

        public void FreeBuffer(IntPtr audioQueueBuffer)
        {
            lock (gate)
            {
                if (!allocatedBuffers.Remove(audioQueueBuffer)) return;
                OnBufferFreed(audioQueueBuffer);
                Release(audioQueueBuffer);
            }
        }

        static unsafe void Release(IntPtr audioQueueBuffer)
        {
            Marshal.FreeHGlobal(((AudioQueueBuffer*)audioQueueBuffer)->AudioData);
            Marshal.FreeHGlobal(audioQueueBuffer);
        }

        protected virtual void OnBufferFreed(IntPtr audioQueueBuffer)
        {
        }

        /// <summary>Copies size bytes from source + sourceOffset into the buffer's audio data at offset.</summary>
        public static unsafe void FillAudioData(IntPtr audioQueueBuffer, int offset, IntPtr source, int sourceOffset, nint size)
        {
            var buffer = (AudioQueueBuffer*)audioQueueBuffer;
            Buffer.MemoryCopy((byte*)source + sourceOffset, (byte*)buffer->AudioData + offset, buffer->AudioDataBytesCapacity - offset, size);
        }

        protected virtual void Dispose(bool disposing)
        {
            lock (gate)
            {
                if (handle == IntPtr.Zero) return;
                foreach (var buffer in allocatedBuffers) Release(buffer);
                allocatedBuffers.Clear();
                AudioQueueDispose(handle, 1);
                Marshal.FreeHGlobal(handle);
                handle = IntPtr.Zero;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public class OutputAudioQueue : AudioQueue
    {
        readonly AudioStreamBasicDescription format;
        readonly string outputPath = Environment.GetEnvironmentVariable("BRIVOLIX_AUDIO_OUT");
        readonly Queue<IntPtr> enqueued = new Queue<IntPtr>();
        readonly Thread player;
        WaveFileWriter writer;
        bool running;
        bool disposed;
        bool completing;
        // Raised by Stop: a buffer that was playing when the queue stopped does not complete.
        int generation;

        public OutputAudioQueue(AudioStreamBasicDescription desc)
        {
            if (desc.Format != AudioFormatType.LinearPCM || desc.BytesPerFrame <= 0 || desc.SampleRate <= 0)
                throw new ArgumentException("Only linear PCM formats are supported", nameof(desc));
            format = desc;
            player = new Thread(Play) { IsBackground = true, Name = "OutputAudioQueue" };
            player.Start();
        }

        public event EventHandler<BufferCompletedEventArgs> BufferCompleted;

        public bool IsRunning
        {
            get { lock (gate) return running; }
        }

        public unsafe AudioQueueStatus EnqueueBuffer(IntPtr audioQueueBuffer, int bytes, AudioStreamPacketDescription[] desc)
        {
            if (bytes <= 0) return AudioQueueStatus.BufferEmpty;
            var buffer = (AudioQueueBuffer*)audioQueueBuffer;
            if (bytes > buffer->AudioDataBytesCapacity) return AudioQueueStatus.InvalidBuffer;
            lock (gate)
            {
                if (disposed) return AudioQueueStatus.DisposalPending;
                buffer->AudioDataByteSize = (uint)bytes;
                enqueued.Enqueue(audioQueueBuffer);
                Monitor.PulseAll(gate);
            }
            return AudioQueueStatus.Ok;
        }

        public AudioQueueStatus Start()
        {
            lock (gate)
            {
                if (disposed) return AudioQueueStatus.DisposalPending;
                running = true;
                Monitor.PulseAll(gate);
            }
            return AudioQueueStatus.Ok;
        }

        public AudioQueueStatus Pause()
        {
            // This only keeps the next buffer from starting. A buffer already playing still runs
            // out its time and raises BufferCompleted, unlike CoreAudio, where a paused queue
            // holds its playing buffer until Start.
            lock (gate) running = false;
            return AudioQueueStatus.Ok;
        }

        /// <summary>
        /// Stops playing and drops the enqueued buffers. An immediate stop waits for a BufferCompleted
        /// handler that is running (unless called from it); otherwise the buffer that is playing
        /// still completes.
        /// </summary>
        public AudioQueueStatus Stop(bool immediate)
        {
            lock (gate)
            {
                running = false;
                // Both kinds of stop drop the enqueued buffers here. In CoreAudio, a stop that is
                // not immediate first plays out every buffer already enqueued.
                enqueued.Clear();
                if (immediate)
                {
                    generation++;
                    while (completing && Thread.CurrentThread != player) Monitor.Wait(gate);
                }
                Monitor.PulseAll(gate);
            }
            return AudioQueueStatus.Ok;
        }

        protected override void OnBufferFreed(IntPtr audioQueueBuffer)
        {
            if (!enqueued.Contains(audioQueueBuffer)) return;
            var kept = enqueued.ToArray();
            enqueued.Clear();
            foreach (var buffer in kept)
                if (buffer != audioQueueBuffer) enqueued.Enqueue(buffer);
        }

        unsafe void Play()
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            var playedUntil = TimeSpan.Zero;
            while (true)
            {
                IntPtr buffer;
                int playing;
                TimeSpan duration;
                lock (gate)
                {
                    while (!disposed && (!running || enqueued.Count == 0)) Monitor.Wait(gate);
                    if (disposed) return;
                    buffer = enqueued.Dequeue();
                    playing = generation;
                    var bytes = (int)((AudioQueueBuffer*)buffer)->AudioDataByteSize;
                    Write(((AudioQueueBuffer*)buffer)->AudioData, bytes);
                    duration = TimeSpan.FromSeconds(bytes / (double)format.BytesPerFrame / format.SampleRate);
                }
                // Real time: each buffer takes its duration, counted on from the end of the last one
                // unless the queue ran dry in between.
                if (playedUntil < clock.Elapsed) playedUntil = clock.Elapsed;
                playedUntil += duration;
                var wait = playedUntil - clock.Elapsed;
                if (wait > TimeSpan.Zero) Thread.Sleep(wait);
                lock (gate)
                {
                    if (disposed) return;
                    if (playing != generation) continue;
                    completing = true;
                }
                try
                {
                    BufferCompleted?.Invoke(this, new BufferCompletedEventArgs(buffer));
                }
                finally
                {
                    lock (gate)
                    {
                        completing = false;
                        Monitor.PulseAll(gate);
                    }
                }
            }
        }

        void Write(IntPtr data, int bytes)
        {
            if (string.IsNullOrEmpty(outputPath)) return;
            writer ??= new WaveFileWriter(outputPath, format.FormatFlags.HasFlag(AudioFormatFlags.IsFloat)
                ? WaveFormat.CreateIeeeFloatWaveFormat((int)format.SampleRate, format.ChannelsPerFrame)
                : new WaveFormat((int)format.SampleRate, format.BitsPerChannel, format.ChannelsPerFrame));
            var copy = new byte[bytes];
            Marshal.Copy(data, copy, 0, bytes);
            writer.Write(copy, 0, bytes);
            writer.Flush();
        }

        protected override void Dispose(bool disposing)
        {
            lock (gate)
            {
                if (disposed) return;
                disposed = true;
                running = false;
                enqueued.Clear();
                while (completing && Thread.CurrentThread != player) Monitor.Wait(gate);
                Monitor.PulseAll(gate);
                writer?.Dispose();
                writer = null;
            }
            base.Dispose(disposing);
        }
    }
}
