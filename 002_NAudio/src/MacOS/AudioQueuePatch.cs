/*
 * Adds extension methods on AudioQueue that get and set the queue's current device by calling
 * AudioToolbox's AudioQueueGetProperty and AudioQueueSetProperty directly through P/Invoke. The
 * getter passes a pointer-sized buffer, receives a CFString handle, turns it into a managed string
 * and then releases the handle. The setter wraps the device id in a CFString and passes its
 * handle. Any status other than Ok becomes a CoreAudioException.
 */
using System.Runtime.InteropServices;
using AudioToolbox;

using CoreFoundation;


namespace NAudio.MacOS;

// patch for missing property
// See https://github.com/xamarin/xamarin-macios/issues/20451
public static class AudioQueuePatch
{
	// OSStatus AudioQueueGetProperty(
	//    AudioQueueRef                   inAQ,
	//    AudioQueuePropertyID            inID,
	//    void * __nullable               outData,
	//    UInt32 * __nonnull              ioDataSize);
	[DllImport("/System/Library/Frameworks/AudioToolbox.framework/AudioToolbox", EntryPoint = "AudioQueueGetProperty")]
	unsafe static extern AudioQueueStatus AudioQueueGetProperty(/* AudioQueueRef */ IntPtr AQ, AudioQueueProperty id, ref IntPtr outdata, ref int dataSize);
	
	// OSStatus AudioQueueSetProperty (
	//    AudioQueueRef                   inAQ,
	//    AudioQueuePropertyID            inID,
	//    const void * __nullable         inData,
	//    UInt32                          inDataSize);
	[DllImport("/System/Library/Frameworks/AudioToolbox.framework/AudioToolbox", EntryPoint = "AudioQueueSetProperty")]
	unsafe static extern AudioQueueStatus AudioQueueSetProperty(/* AudioQueueRef */ IntPtr AQ, AudioQueueProperty id, ref IntPtr data, int size);

	

	public static unsafe string GetCurrentDevice(this AudioQueue audioQueue)
	{
		int bufferSize = sizeof(IntPtr);
		IntPtr outdata = IntPtr.Zero;
		try
		{
			var status = AudioQueueGetProperty(audioQueue.Handle, AudioQueueProperty.CurrentDevice, ref outdata,
				ref bufferSize);
			if (status != AudioQueueStatus.Ok)
				throw new CoreAudioException($"Error code: {status}");

			// The string is built here, before the finally block runs CFRelease on outdata.
			return CFString.FromHandle(outdata);
		}
		finally
		{
			// outdata stays Zero if the call wrote nothing, and then nothing is released.
			if (outdata != IntPtr.Zero)
				Native.CFRelease(outdata);
		}
	}

	public static unsafe void SetCurrentDevice(this AudioQueue audioQueue, string deviceId)
	{
		int bufferSize = sizeof(IntPtr);
		// The using declaration keeps the CFString alive until the method returns, which is after
		// the native set call has read its handle.
		using var cfName = new CFString(deviceId);
		IntPtr deviceName = cfName.Handle.Handle;
		// deviceName is passed by ref, so the native side gets the address of the handle, with a
		// size of one pointer.
		var status = AudioQueueSetProperty(audioQueue.Handle, AudioQueueProperty.CurrentDevice, ref deviceName, bufferSize);
		if(status != AudioQueueStatus.Ok)
			throw new CoreAudioException($"Error code: {status}");
	}

}
