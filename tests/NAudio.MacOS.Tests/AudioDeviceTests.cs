/*
 * Checks device enumeration and lookup against the system's default output device. The default
 * must appear among the output devices, and its UID must resolve back to the same ID. Its two name
 * properties must agree, its nominal rate must be reported and its channel count must be positive.
 * An unknown UID must throw ArgumentException. Test parallelization is off for the whole assembly,
 * so these hardware-bound tests run one at a time.
 */
using System;
using System.Linq;
using NAudio.MacOS;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NAudio.MacOS.Tests
{
    public class AudioDeviceTests
    {
        [Fact]
        public void ListsOutputDevicesAndFindsTheDefaultOne()
        {
            var devices = AudioDevice.GetAudioDevices(AudioObject.AudioDeviceScope.Output).ToArray();
            var defaultDevice = AudioDevice.GetDefaultOutputDevice();

            Assert.Contains(devices, d => d.ID == defaultDevice.ID);
            var uid = defaultDevice.DeviceUID;
            Assert.False(string.IsNullOrEmpty(uid));
            Assert.Equal(defaultDevice.ID, AudioDevice.FindDeviceByUID(uid).ID);
            Assert.False(string.IsNullOrEmpty(defaultDevice.Name));
            Assert.Equal(defaultDevice.Name, defaultDevice.DeviceName);
            var rate = defaultDevice.NominalSampleRate;
            // The current nominal rate must fall inside at least one reported range: 48000 fits a
            // range of 44100–96000 or a single 48000–48000 entry.
            Assert.Contains(defaultDevice.AvailableNominalSampleRates, r => r.Minimum <= rate && rate <= r.Maximum);
            Assert.True(defaultDevice.OutputChannels > 0);
        }

        [Fact]
        public void FindDeviceByUIDThrowsForAnUnknownUID()
        {
            Assert.Throws<ArgumentException>(() => AudioDevice.FindDeviceByUID("no-such-device"));
        }
    }
}
