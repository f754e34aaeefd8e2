/*
 * Builds an output audio queue for 48 kHz stereo float and routes it to the default device by UID.
 * It expects that UID to read back unchanged, and an unknown UID to raise CoreAudioException.
 */
using AudioToolbox;
using NAudio.Wave;
using Xunit;

namespace NAudio.MacOS.Tests
{
    public class AudioQueuePatchTests
    {
        [Fact]
        public void SetsAndReadsBackAQueuesCurrentDevice()
        {
            var uid = AudioDevice.GetDefaultOutputDevice().DeviceUID;
            using var queue = new OutputAudioQueue(WaveFormat.CreateIeeeFloatWaveFormat(48000, 2).ToAudioStreamBasicDescription());

            queue.SetCurrentDevice(uid);

            Assert.Equal(uid, queue.GetCurrentDevice());
            Assert.Throws<CoreAudioException>(() => queue.SetCurrentDevice("no-such-device"));
        }
    }
}
