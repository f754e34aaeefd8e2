/*
 * Defines an exception that carries an AudioQueueStatus, and ThrowIfNotOk, which turns any status
 * other than Ok into that exception with the given message.
 */
using AudioToolbox;

namespace NAudio.Wave;

public class AudioQueueException : Exception
{
    /// <summary>
    /// The field is public and readonly, so handlers can inspect the status that failed.
    /// </summary>
    public readonly AudioQueueStatus audioQueueStatus;
    
    public AudioQueueException(AudioQueueStatus audioQueueStatus)
    {
        this.audioQueueStatus = audioQueueStatus;
    }
    public AudioQueueException(AudioQueueStatus audioQueueStatus, string msg) : base(msg)
    {
        this.audioQueueStatus = audioQueueStatus;
    }

    public AudioQueueException(AudioQueueStatus audioQueueStatus, string msg, Exception innerExn) : base(msg, innerExn)
    {
        this.audioQueueStatus = audioQueueStatus;
    }
}

public static class AudioQueueStatusExtensions
{
    public static void ThrowIfNotOk(this AudioQueueStatus status, string message)
    {
        if (status == AudioQueueStatus.Ok) return;
        throw new AudioQueueException(status, message);
    }
}
