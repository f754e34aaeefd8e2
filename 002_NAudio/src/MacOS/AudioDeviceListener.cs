/*
 * Subscribes to Core Audio change notifications on the system object for the default output device
 * and for the device list, and turns each notification into a .NET event. The constructor
 * registers two native property listeners. Each callback runs only when its event has handlers: it
 * queries the current state, either the default output device or all devices as an array, and
 * raises the event with a null sender. Dispose or the finalizer removes both listeners, at most
 * once, guarded by isDisposed.
 */
using NAudio.MacOS;
using System.Linq;

namespace NAudio.MacOS;

public class AudioDeviceListener : System.IDisposable
{
  private bool isDisposed;

  /// <summary>
  /// Both addresses use the global scope and master element of the system object; they are not
  /// readonly because the native add and remove calls take them by ref.
  /// </summary>
  private AudioObjectPropertyAddress devicesProp = new AudioObjectPropertyAddress(AudioUnit.AudioObjectPropertySelector.Devices, AudioUnit.AudioObjectPropertyScope.Global, AudioUnit.AudioObjectPropertyElement.Master);
  private AudioObjectPropertyAddress defaultOutputDeviceProp = new AudioObjectPropertyAddress(AudioUnit.AudioObjectPropertySelector.DefaultOutputDevice, AudioUnit.AudioObjectPropertyScope.Global, AudioUnit.AudioObjectPropertyElement.Master);

  /// <summary>
  /// Created once in the constructor and passed to both the add and remove calls, so removal names
  /// the same callback that was registered; the fields keep the delegates reachable for as long as
  /// this object is.
  /// </summary>
  private readonly Native.AudioObjectPropertyListenerProc DefaultOutputDeviceChangedListenerDel;
  private readonly Native.AudioObjectPropertyListenerProc DevicesChangedListenerDel;

  public event System.EventHandler<DefaultDeviceChangedEventArgs>? DefaultOutputDeviceChanged;
  public event System.EventHandler<DevicesChangedEventArgs>? DevicesChanged;

  public class DefaultDeviceChangedEventArgs : System.EventArgs
  {
    public readonly AudioDevice DefaultDevice;

    public DefaultDeviceChangedEventArgs(AudioDevice defaultDevice)
    {
      DefaultDevice = defaultDevice;
    }
  }
  public class DevicesChangedEventArgs : System.EventArgs
  {
    public readonly System.Collections.Generic.IEnumerable<AudioDevice> Devices;
    public DevicesChangedEventArgs(System.Collections.Generic.IEnumerable<AudioDevice> devices)
    {
      Devices = devices;
    }
  }

  public AudioDeviceListener()
  {
    DefaultOutputDeviceChangedListenerDel = DefaultOutputDeviceChangedListener;
    DevicesChangedListenerDel = DevicesChangedListener;

    // Registers the default output device first, then the device list, and removal follows the
    // same order; CheckSuccess is applied after each native call.
    var result = Native.AudioObjectAddPropertyListener(Native.AudioObjectId.SystemObject, ref defaultOutputDeviceProp, DefaultOutputDeviceChangedListenerDel, System.IntPtr.Zero);
    AudioObject.CheckSuccess(result);

    result = Native.AudioObjectAddPropertyListener(Native.AudioObjectId.SystemObject, ref devicesProp, DevicesChangedListenerDel, System.IntPtr.Zero);
    AudioObject.CheckSuccess(result);
  }

  /// <summary>
  /// Native callback whose arguments are ignored; no device is queried unless a handler is
  /// attached.
  /// </summary>
  private void DefaultOutputDeviceChangedListener(Native.AudioObjectId objectId, uint nAddresses, System.IntPtr addressesPtr, System.IntPtr clientData)
  {
    if (DefaultOutputDeviceChanged != null)
    {
      var device = AudioDevice.GetDefaultOutputDevice();
      DefaultOutputDeviceChanged(null, new DefaultDeviceChangedEventArgs(device));
    }
  }
  private void DevicesChangedListener(Native.AudioObjectId objectId, uint nAddresses, System.IntPtr addressesPtr, System.IntPtr clientData)
  {
    if (DevicesChanged != null)
    {
      // ToArray materializes the list once, so every handler enumerates the same devices.
      var devices = AudioDevice.GetAudioDevices(AudioObject.AudioDeviceScope.All).ToArray();
      DevicesChanged(null, new DevicesChangedEventArgs(devices));
    }
  }

  /// <summary>
  /// Only the first call removes the listeners; disposing is not consulted, so the finalizer path
  /// makes the same native removal calls.
  /// </summary>
  protected virtual void Dispose(bool disposing)
  {
    if (!isDisposed)
    {
      var result = Native.AudioObjectRemovePropertyListener(Native.AudioObjectId.SystemObject, ref defaultOutputDeviceProp, DefaultOutputDeviceChangedListenerDel, System.IntPtr.Zero);
      AudioObject.CheckSuccess(result);

      result = Native.AudioObjectRemovePropertyListener(Native.AudioObjectId.SystemObject, ref devicesProp, DevicesChangedListenerDel, System.IntPtr.Zero);
      AudioObject.CheckSuccess(result);
      isDisposed = true;
    }
  }

  public void Dispose()
  {
    Dispose(disposing: true);
    System.GC.SuppressFinalize(this);
  }

  ~AudioDeviceListener()
  {
    Dispose(disposing: false);
  }
}
