/*
 * Reads Core Audio object properties synchronously through Native calls and wraps audio devices in
 * managed objects. An AudioObjectPropertyAddress names a property by selector, scope and element.
 * AudioObject's static helpers first ask for the size of a property's data and then fetch the data
 * as a typed array, as a single value, or as a CFString converted to a string. AudioDevice uses
 * these helpers for names, UIDs, sample rates and channel counts. Its static methods list devices,
 * or pick the default input or output device, by reading properties of the system object. A
 * non-zero status becomes a CoreAudioException; when a string is read, an unknown property becomes
 * an UnknownCoreAudioProperty instead.
 */
using System.Runtime.InteropServices;


namespace NAudio.MacOS;

/// <summary>
/// The three uint fields are the struct's only instance fields and are laid out in this order. The
/// struct is passed by ref to the native property calls, so that order must stay as it is.
/// </summary>
public struct AudioObjectPropertyAddress
{
    /// <summary>
    /// For example, a Selector of 0x6C6E616D formats as "0x6c6e616d", because Convert.ToString with
    /// base 16 writes lowercase digits.
    /// </summary>
    public string SelectorHexCode => "0x"+Convert.ToString((long)this.Selector, 16);
    public string ScopeHexCode => "0x"+Convert.ToString((long)this.Scope, 16);
    public string ElementHexCode => "0x"+Convert.ToString((long)this.Element, 16);

    public string SelectorFCC => FourCC.UInt2String(this.Selector);
    public string ScopeFCC => FourCC.UInt2String(this.Scope);
    public string ElementFCC => FourCC.UInt2String(this.Element);
    
    public uint Selector;
    public uint Scope;
    public uint Element;

    
    /// <summary>
    /// The default scope value here matches the default in the enum-typed overload below, so both
    /// overloads give the same address when only a selector is passed.
    /// </summary>
    public AudioObjectPropertyAddress(uint selector, uint scope = 1735159650, uint element = 0)
    {
        this.Selector = selector;
        this.Scope = scope;
        this.Element = element;
    }

    
    public AudioObjectPropertyAddress(AudioUnit.AudioObjectPropertySelector selector, AudioUnit.AudioObjectPropertyScope scope = (AudioUnit.AudioObjectPropertyScope)1735159650, AudioUnit.AudioObjectPropertyElement element = 0)
    {
        this.Selector = (uint)selector;
        this.Scope = (uint)scope;
        this.Element = (uint)element;
    }
    /// <summary>
    /// This overload has no defaults, so callers that use an AudioDevicePropertySelector must pass
    /// a scope and an element.
    /// </summary>
    public AudioObjectPropertyAddress(AudioDevicePropertySelector selector, AudioUnit.AudioObjectPropertyScope scope, AudioUnit.AudioObjectPropertyElement element)
    {
        this.Selector = (uint)selector;
        this.Scope = (uint)scope;
        this.Element = (uint)element;
    }
}



/// <summary>
/// The status code is formatted into the message text and is not kept as a separate field.
/// </summary>
public class CoreAudioException : Exception
{
    public CoreAudioException() { }
    public CoreAudioException(string message) : base(message) { }
}

/// <summary>
/// Only GetPropertyDataStr throws this. ModelUID catches it so it can return null.
/// </summary>
public class UnknownCoreAudioProperty : CoreAudioException
{
    public readonly AudioObjectPropertyAddress PropertyAddress;
    public UnknownCoreAudioProperty(AudioObjectPropertyAddress propAddress)
    {
        this.PropertyAddress = propAddress;
    }
}

public abstract partial class AudioObject
{
    public readonly Native.AudioObjectId ID;

    /// <summary>
    /// Any non-zero status throws, with the numeric code in the message.
    /// </summary>
    internal static void CheckSuccess(uint status)
    {
        if (status != 0)
        {
            throw new CoreAudioException("Error code: " + status);
        }
    }
    /// <summary>
    /// Casts the enum to uint so that the same zero test applies.
    /// </summary>
    internal static void CheckSuccess(AudioHardwareStatus status) => CheckSuccess((uint)status);

    /// <summary>
    /// GetAudioDeviceIds maps Input and Output to the matching property scope; All, and any other
    /// value, maps to Global.
    /// </summary>
    public enum AudioDeviceScope
    {
        All = 0,
        Input = 1,
        Output = 2,
    }

    
    internal static T GetPropertyData<T>(Native.AudioObjectId objectId, AudioObjectPropertyAddress propertyAddress) where T: unmanaged
    {
        // If the property has no data, the array is empty and indexing it throws
        // IndexOutOfRangeException.
        return GetPropertyDataArr<T>(objectId, propertyAddress)[0];
    }

    internal static T[] GetPropertyDataArr<T>(Native.AudioObjectId objectId, AudioObjectPropertyAddress propertyAddress) where T: unmanaged
    {
        unsafe
        {
            uint qualifierSize = 0;
            IntPtr qualifier = IntPtr.Zero;
            // The size query gives the element count; the data call fills the array in place.
            CheckSuccess(Native.AudioObjectGetPropertyDataSize(objectId, ref propertyAddress, ref qualifierSize, ref qualifier, out var dataSize));
            // The count uses integer division. For example, 24 bytes of 4-byte ids gives 6
            // elements, and 8 bytes read as double gives 1.
            var result = new T[dataSize / sizeof(T)];
            // fixed pins the array so the native call can write straight into its memory.
            fixed (T* ptr = result)
            {
                CheckSuccess(Native.AudioObjectGetPropertyData(objectId, ref propertyAddress, ref qualifierSize, ref qualifier, ref dataSize, ptr));
            }
            return result;
        }
    }


    internal static string GetPropertyDataStr(Native.AudioObjectId objectId, AudioObjectPropertyAddress propertyAddress)
    {
        unsafe
        {
            uint dataSize = 0;
            IntPtr ptr = IntPtr.Zero;
            // The size query is made first so that an unknown property can be reported as
            // UnknownCoreAudioProperty; every other error becomes a plain CoreAudioException.
            AudioHardwareStatus status = Native.AudioObjectGetPropertyDataSize(objectId, ref propertyAddress, ref dataSize, ref ptr, out var dataSize2);
            if (status != AudioHardwareStatus.HardwareNoError)
            {
                if (status == AudioHardwareStatus.HardwareUnknownPropertyError)
                {
                    throw new UnknownCoreAudioProperty(propertyAddress);
                }
                else
                {
                    throw new CoreAudioException("Error code: " + status);
                }
            }
            // The qualifier variables are passed by ref, so they are reset here so that the data
            // call again gets no qualifier.
            ptr = IntPtr.Zero;
            dataSize = 0;
            IntPtr result = IntPtr.Zero;
            try
            {
                // dataSize2 from the size query is passed as the data size, and result receives a
                // CFString handle.
                CheckSuccess(Native.AudioObjectGetPropertyData(objectId, ref propertyAddress, ref dataSize, ref ptr, ref dataSize2, ref result));
                return CoreFoundation.CFString.FromHandle(result);
            }
            finally
            {
                // The handle is released whether or not the string conversion succeeded.
                if (result != IntPtr.Zero)
                    Native.CFRelease(result);
            }
        }
    }


    public AudioObject(Native.AudioObjectId id)
    {
        this.ID = id;
    }

    public string Name
    {
        get
        {
            var address = new AudioObjectPropertyAddress(0x6C6E616Du); // 'lnam'
            return GetPropertyDataStr(this.ID, address);
        }
    }
}

#nullable enable

public partial class AudioDevice : AudioObject
{
    public AudioDevice(Native.AudioObjectId id) : base(id)
    { }

    public string ConfigurationApplication
    {
        get
        {
            var propAddress = new AudioObjectPropertyAddress(0x63617070u); // 'capp'
            return GetPropertyDataStr(this.ID, propAddress);
        }
    }

    public string DeviceUID
    {
        get
        {
            var propAddr = new AudioObjectPropertyAddress(0x75696420u); // 'uid '
            return GetPropertyDataStr(this.ID, propAddr);
        }
    }
    public string? ModelUID
    {
        get
        {
            // Returns null only when the device reports this property as unknown; every other
            // error is still thrown.
            try
            {
                var propAddr = new AudioObjectPropertyAddress(0x6D756964u); // 'muid'
                return GetPropertyDataStr(this.ID, propAddr);
            }
            catch (UnknownCoreAudioProperty)
            {
                return null;
            }
        }
    }
    public string DeviceName
    {
        get
        {
            var propAddr = new AudioObjectPropertyAddress(0x6E616D65u); // 'name': a C string
            // TrimEnd drops the trailing NUL bytes. For example, the bytes "Mic\0" become "Mic".
            return System.Text.Encoding.UTF8.GetString(GetPropertyDataArr<byte>(this.ID, propAddr)).TrimEnd('\0');
        }
    }

    public double NominalSampleRate
    {
        get
        {
            var propAddress = new AudioObjectPropertyAddress(0x6E737274u); // 'nsrt'
            // GetPropertyData reads the first double of the property's data.
            return AudioObject.GetPropertyData<double>(ID, propAddress);
        }
    }
    public double ActualSampleRate
    {
        get
        {
            var propAddress = new AudioObjectPropertyAddress(0x61737274u); // 'asrt'
            return GetPropertyData<double>(ID, propAddress);
        }
    }
    
    /// <summary>
    /// Sum of the channels of the device's output streams, read from its stream configuration (an
    /// AudioBufferList: a buffer count, then per buffer its channel count, byte size and data pointer).
    /// </summary>
    public int OutputChannels
    {
        get
        {
            var propAddress = new AudioObjectPropertyAddress(AudioDevicePropertySelector.StreamConfiguration, AudioUnit.AudioObjectPropertyScope.Output, AudioUnit.AudioObjectPropertyElement.Master);
            var bufferList = GetPropertyDataArr<byte>(ID, propAddress);
            // When there are no buffers, the loop does not run and the result is 0.
            var numberBuffers = BitConverter.ToUInt32(bufferList, 0);
            var channels = 0;
            for (var i = 0; i < numberBuffers; i++)
            {
                // The buffer count takes up one pointer-sized slot, and each buffer is a 4-byte
                // channel count, a 4-byte size and a pointer. With 8-byte pointers, buffer i
                // starts at 8 + i*16. For example, two stereo buffers are read at offsets 8 and
                // 24, which gives 4 channels.
                channels += (int)BitConverter.ToUInt32(bufferList, IntPtr.Size + i * (8 + IntPtr.Size));
            }
            return channels;
        }
    }

    public AudioToolbox.AudioValueRange[] AvailableNominalSampleRates
    {
        get
        {
            var propAddress = new AudioObjectPropertyAddress(0x6E737223u); // 'nsr#'
            // Each element is a range of sample rates that the device reports.
            return AudioObject.GetPropertyDataArr<AudioToolbox.AudioValueRange>(ID, propAddress);
        }
    }

    #region Static methods

    private static Native.AudioObjectId[] GetAudioDeviceIds(AudioDeviceScope scope = AudioDeviceScope.All)
    {
        var propertyScope = scope switch
        {
           AudioDeviceScope.Input => AudioUnit.AudioObjectPropertyScope.Input,
           AudioDeviceScope.Output => AudioUnit.AudioObjectPropertyScope.Output,
			_ => AudioUnit.AudioObjectPropertyScope.Global,
		};
		// The device list is read from the system object, using the scope chosen above.
		return GetPropertyDataArr<Native.AudioObjectId>(Native.AudioObjectId.SystemObject,
            new (AudioUnit.AudioObjectPropertySelector.Devices, propertyScope));
    }

    public static IEnumerable<AudioDevice> GetAudioDevices(AudioDeviceScope scope = AudioDeviceScope.All)
    {
        var audioDevIds = GetAudioDeviceIds(scope);
        // The ids are fetched right away, but Select is lazy, so each AudioDevice is created only
        // when the sequence is enumerated.
        return audioDevIds.Select(deviceId => new AudioDevice(deviceId));
    }

    public static AudioDevice GetDefaultInputDevice()
    {
        var propAddr = new AudioObjectPropertyAddress(AudioUnit.AudioObjectPropertySelector.DefaultInputDevice);
        // Reads the default device's id from the system object.
        var result = GetPropertyData<Native.AudioObjectId>(Native.AudioObjectId.SystemObject, propAddr);
        return new AudioDevice(result);
    }

    public static AudioDevice GetDefaultOutputDevice()
    {
        var propAddr = new AudioObjectPropertyAddress(AudioUnit.AudioObjectPropertySelector.DefaultOutputDevice);
        var result = GetPropertyData<Native.AudioObjectId>(Native.AudioObjectId.SystemObject, propAddr);
        return new AudioDevice(result);
    }

    public static AudioDevice? TryFindDeviceByUID(string deviceUid)
    {
        // Reads DeviceUID from each device in turn and stops at the first match. If reading a UID
        // throws, the exception propagates, and if nothing matches, the result is null.
        var matches = AudioDevice.GetAudioDevices().Where(d => d.DeviceUID == deviceUid);
        return  matches.FirstOrDefault();
    }

    public static AudioDevice FindDeviceByUID(string deviceUid)
    {
        // A missing device becomes an ArgumentException instead of null.
        return TryFindDeviceByUID(deviceUid)
               ?? throw new ArgumentException("No audio device found matching the UID");
    }
    #endregion

}
