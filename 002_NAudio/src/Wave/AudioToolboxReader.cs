/*
 * Reads an audio file through AudioToolbox's AudioFile as an NAudio WaveStream, and also as float
 * samples. The constructor opens either a local path or a URL, takes the file's data format and
 * converts it to a WaveFormat. Byte reads go to AudioFile at a position tracked in this class.
 * Float reads go through a sample provider built over this stream's own byte reads.
 */
using AudioToolbox;

using CoreFoundation;
using NAudio.MacOS;

namespace NAudio.Wave;

#nullable enable
public class AudioToolboxReader : WaveStream, ISampleProvider
{
    private bool isDisposed;
    private readonly AudioFile reader;
    private readonly WaveFormat _waveFormat;
    public readonly AudioStreamBasicDescription CoreAudioFormat;
    private readonly bool useCache;
    private readonly ISampleProvider asSampleProvider;
    private long position;

    /// <summary>
    /// A relative path is first made absolute, so the Uri constructor accepts it.
    /// </summary>
    public AudioToolboxReader(string filePath, bool useCache = false) : this(new Uri(Path.GetFullPath(filePath)), useCache)
    {
    }
    public AudioToolboxReader(Uri fileUri, bool useCache = false)
    {
        // File URIs are opened by their local path, and any other URI by its absolute string.
        var audioFile = AudioFile.OpenRead(fileUri.IsFile ? CFUrl.FromFile(fileUri.LocalPath) : CFUrl.FromUrlString(fileUri.AbsoluteUri, null), 0);
        if (audioFile == null) throw new NAudio.MacOS.CoreAudioException("Failed to open audio file");
        
        this.reader = audioFile;
        // A file without a data format fails here, before any format conversion.
        this.CoreAudioFormat = audioFile.DataFormat ?? throw new NullReferenceException(nameof(audioFile.DataFormat));
        
        _waveFormat = CoreAudioFormat.ToWaveFormat();
        this.useCache = useCache;
        this.asSampleProvider = this.ToSampleProvider();
    }

    private void ThrowIfDisposed()
    {
        if (isDisposed) throw new ObjectDisposedException(nameof(AudioToolboxReader));
    }

    public override WaveFormat WaveFormat => this._waveFormat;

    public override long Length => this.reader.Length;
    
    /// <summary>
    /// Setting Position only changes where the next Read starts; nothing is read or checked when it
    /// is set.
    /// </summary>
    public override long Position { get => this.position; set => this.position = value; }

    public override int Read(byte[] buffer, int offset, int count)
    {
        this.ThrowIfDisposed();
        // Reads from the tracked position, then advances it by the bytes actually returned. The
        // -1 that AudioFile gives at the end of the file or on a read error is no bytes, so it
        // reads as 0 and leaves the position unchanged.
        var read = Math.Max(0, this.reader.Read(this.Position, buffer, offset, count, this.useCache));
        this.position += read;
        return read;
    }

    public int Read(float[] buffer, int offset, int count)
    {
        return this.asSampleProvider.Read(buffer, offset, count);
    }

    protected override void Dispose(bool disposing)
    {
        // Dispose runs once. After that, Read throws ObjectDisposedException.
        if (!isDisposed)
        {
            if (disposing)
            {
                this.reader.Dispose();   
            }

            isDisposed = true;
        }
    }
}
