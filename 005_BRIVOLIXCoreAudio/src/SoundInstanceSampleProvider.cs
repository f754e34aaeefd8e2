using Microsoft.FSharp.Core;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using BRIVOLIX.Core;
using System;

namespace BRIVOLIX.Core.Audio;

/// <summary>
/// One playing sound instance of a track: reads its loaded stream, converted to the track's output
/// rate, and gives it in the track's output channels, each output channel the sum of the source
/// channels weighted by the crosspoint matrix (source channel rows, output channel columns), scaled
/// by the instance's master level and the output channel's level. Silent for the predelay first.
/// Predelays, fades and devamp delays are in output frames; slice points in the sound's own frames.
/// </summary>
/// <remarks>
/// The slice points cut the sound into parts; every part but the last loops (vamps) until a devamp
/// lets it run on into the next part. An unsliced sound is one last part and plays once. As an
/// ISampleProvider it gives these parts in the sound's own rate and channels, which the resampler
/// reads.
/// </remarks>
[Serializable]
public class SoundInstanceSampleProvider<T> : ISampleProvider where T : WaveStream, ISampleProvider
{
    internal T source;
    internal int nOutputChannels;
    internal float[,] crosspointMatrix;
    internal PackedChannelMap<float> levels;
    internal int predelay;
    internal long[] sliceFrames;
    internal int part;
    internal int devampIn;
    internal bool fading;
    internal PackedChannelMap<float> fadeFrom;
    internal int fadePosition;
    internal int fadeLength;
    internal float[] sourceBuffer;
    internal ISampleProvider converter;
    internal int outputRate;
    internal int readFrame;

    public SoundInstanceSampleProvider(T source, int nOutputChannels, float[,] crosspointMatrix, PackedChannelMap<float> levels, int predelayInFrames, double[] slices)
    {
        this.source = source;
        this.nOutputChannels = nOutputChannels;
        this.crosspointMatrix = crosspointMatrix;
        this.levels = levels;
        this.predelay = predelayInFrames;
        int sampleRate = ((WaveStream)source).WaveFormat.SampleRate;
        // Slice points are times in the sound, so they count in the sound's own frames.
        this.sliceFrames = Array.ConvertAll(slices ?? Array.Empty<double>(), ms => (long)(ms * sampleRate / 1000.0));
        this.devampIn = -1;
        this.sourceBuffer = Array.Empty<float>();
    }

    WaveFormat ISampleProvider.WaveFormat => WaveFormat.CreateIeeeFloatWaveFormat(((WaveStream)source).WaveFormat.SampleRate, ((WaveStream)source).WaveFormat.Channels);

    /// <summary>
    /// New routing and levels, at once; a fade under way is dropped.
    /// </summary>
    internal void Update(float[,] newCrosspointMatrix, PackedChannelMap<float> newLevels)
    {
        crosspointMatrix = newCrosspointMatrix;
        levels = newLevels;
        fading = false;
    }

    /// <summary>
    /// Goes from the levels it has now to the new ones over the duration, after the delay
    /// (frames from the start of the next Read).
    /// </summary>
    internal void Fade(int delayFrames, int durationFrames, PackedChannelMap<float> toLevels)
    {
        fadeFrom = CurrentLevels();
        levels = toLevels;
        fadePosition = -delayFrames;
        fadeLength = durationFrames;
        fading = true;
    }

    /// <summary>
    /// The part looping when the delay (frames from the start of the next Read) has passed runs
    /// on into the next part at its end.
    /// </summary>
    internal void Devamp(int delayFrames)
    {
        devampIn = delayFrames;
    }

    /// <summary>
    /// The same instance, on the same stream, for another output channel count: crosspoint columns
    /// past the old count are silent. It waits predelayInSamples more frames before going on.
    /// </summary>
    internal SoundInstanceSampleProvider<T> Rebase(int newOutputChannels, int predelayInSamples)
    {
        SoundInstanceSampleProvider<T> rebased = (SoundInstanceSampleProvider<T>)MemberwiseClone();
        float[,] matrix = new float[crosspointMatrix.GetLength(0), newOutputChannels];
        for (int s = 0; s < matrix.GetLength(0); s++)
        {
            for (int o = 0; o < Math.Min(newOutputChannels, crosspointMatrix.GetLength(1)); o++)
            {
                matrix[s, o] = crosspointMatrix[s, o];
            }
        }
        rebased.nOutputChannels = newOutputChannels;
        rebased.crosspointMatrix = matrix;
        rebased.predelay = predelay + predelayInSamples;
        rebased.sourceBuffer = Array.Empty<float>();
        rebased.converter = null;
        return rebased;
    }

    /// <summary>
    /// Fills count samples (whole output frames at outputRate); fewer means the sound has ended there.
    /// </summary>
    public int Read(float[] buffer, int offset, int count, int outputRate)
    {
        int frames = count / nOutputChannels;
        Array.Clear(buffer, offset, frames * nOutputChannels);
        WaveFormat format = ((WaveStream)source).WaveFormat;
        int sourceChannels = format.Channels;
        if (converter == null || this.outputRate != outputRate)
        {
            // A sound at the output rate is read as it is; others through NAudio's resampler.
            this.outputRate = outputRate;
            converter = format.SampleRate == outputRate ? this : new WdlResamplingSampleProvider(this, outputRate);
        }
        int frame = Math.Min(predelay, frames);
        predelay -= frame;
        int wanted = frames - frame;
        if (sourceBuffer.Length < wanted * sourceChannels)
        {
            sourceBuffer = new float[wanted * sourceChannels];
        }
        readFrame = frame;
        int got = converter.Read(sourceBuffer, 0, wanted * sourceChannels) / sourceChannels;
        Mix(buffer, offset, frame, got, sourceChannels);
        frame += got;
        if (devampIn > 0)
        {
            devampIn = Math.Max(0, devampIn - frames);
        }
        if (fading)
        {
            fadePosition += frames;
            if (fadePosition >= fadeLength)
            {
                fading = false;
            }
        }
        return got < wanted ? frame * nOutputChannels : count;
    }

    /// <summary>
    /// Reads the parts in the sound's own frames; fewer samples than count means the sound has ended.
    /// </summary>
    int ISampleProvider.Read(float[] buffer, int offset, int count)
    {
        WaveFormat format = ((WaveStream)source).WaveFormat;
        int sourceChannels = format.Channels;
        int frames = count / sourceChannels;
        int frame = 0;
        while (frame < frames)
        {
            int chunk = frames - frame;
            if (part < sliceFrames.Length)
            {
                long partStart = part == 0 ? 0 : sliceFrames[part - 1];
                long partEnd = sliceFrames[part];
                long position = ((WaveStream)source).Position / format.BlockAlign;
                // The output frame of this Read that the sound has reached.
                long outputFrame = readFrame + (long)frame * outputRate / format.SampleRate;
                if (partEnd <= partStart || (position >= partEnd && devampIn >= 0 && devampIn <= outputFrame))
                {
                    // An empty part, or a devamp due: go on into the next part.
                    part++;
                    devampIn = -1;
                    continue;
                }
                if (position >= partEnd)
                {
                    ((WaveStream)source).Position = partStart * format.BlockAlign;
                    continue;
                }
                chunk = (int)Math.Min(chunk, partEnd - position);
            }
            int got = source.Read(buffer, offset + frame * sourceChannels, chunk * sourceChannels) / sourceChannels;
            frame += got;
            if (got < chunk)
            {
                break;
            }
        }
        return frame * sourceChannels;
    }

    internal void Mix(float[] buffer, int offset, int firstFrame, int nFrames, int sourceChannels)
    {
        int rows = Math.Min(sourceChannels, crosspointMatrix.GetLength(0));
        int columns = Math.Min(nOutputChannels, crosspointMatrix.GetLength(1));
        for (int i = 0; i < nFrames; i++)
        {
            int frame = firstFrame + i;
            int outIndex = offset + frame * nOutputChannels;
            for (int o = 0; o < columns; o++)
            {
                float sum = 0f;
                for (int s = 0; s < rows; s++)
                {
                    sum += sourceBuffer[i * sourceChannels + s] * crosspointMatrix[s, o];
                }
                buffer[outIndex + o] = sum * LevelAt(frame, -1) * LevelAt(frame, o);
            }
        }
    }

    /// <summary>
    /// The master level (channel -1) or an output channel's level at a frame of this Read; a
    /// channel the levels do not name is silent.
    /// </summary>
    internal float LevelAt(int frame, int channel)
    {
        float to = Level(levels, channel);
        if (!fading)
        {
            return to;
        }
        float from = Level(fadeFrom, channel);
        int position = fadePosition + frame;
        double t = position >= fadeLength ? 1.0 : (position <= 0 ? 0.0 : (double)position / fadeLength);
        return (float)HelperFunctions.lerp(from, to, t);
    }

    internal static float Level(PackedChannelMap<float> map, int channel)
    {
        if (channel < 0)
        {
            return map.master;
        }
        return channel < map.channels.Length ? map.channels[channel] : 0f;
    }

    internal PackedChannelMap<float> CurrentLevels()
    {
        float[] channels = new float[Math.Max(levels.channels.Length, fading ? fadeFrom.channels.Length : 0)];
        for (int o = 0; o < channels.Length; o++)
        {
            channels[o] = LevelAt(0, o);
        }
        return new PackedChannelMap<float>(LevelAt(0, -1), channels);
    }
}
