/*
 * F# function objects that connect the macOS audio layer's NAudio device listener and host object
 * to the core audio model. Device lists keep only devices with output channels and convert them to
 * core devices, and optional native devices convert the same way. Listener events are adapted in
 * three steps: a factory wraps a curried F# callback in an EventHandler, a subscriber attaches
 * that handler, and an unsubscriber detaches it. Observers log each change and push it into
 * BehaviorSubjects that hold the current default device and device list. Stateless objects are
 * shared through a static Instance; the others carry a captured listener, logger, subject or
 * reference cell.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using NAudio.MacOS;
using NAudio.Wave;
using Microsoft.Extensions.Logging;
using Unit = Microsoft.FSharp.Core.Unit;
namespace Audio.MacOS.Internal
{
    /// <summary>
    /// Groups the function objects as nested types, so each one can be passed wherever an F#
    /// function value of the matching signature is expected.
    /// </summary>
    internal static class MacOSAudioClosures
    {
        /// <summary>
        /// Turns a core device id into a device, wave player and format, but only for ids that
        /// belong to the captured host.
        /// </summary>
        [Serializable]
        internal sealed class DeviceWavePlayerFactory : FSharpFunc<BRIVOLIX.Core.Audio.AudioDeviceId, Tuple<BRIVOLIX.Core.Audio.AudioDevice, NAudio.Wave.IWavePlayer, WaveFormat>>
        {
            /// <summary>
            /// Reference cell holding the host; the host is read from it on every call, so whatever
            /// object the cell holds at call time is the one used.
            /// </summary>
            public FSharpRef<BRIVOLIX.MacOS.MacOSAudioApi> @this;
            public override Tuple<BRIVOLIX.Core.Audio.AudioDevice, NAudio.Wave.IWavePlayer, WaveFormat> Invoke(BRIVOLIX.Core.Audio.AudioDeviceId _arg1)
            {
                BRIVOLIX.Core.Audio.HostId d = _arg1.hostId;
                string e = _arg1.deviceId;
                // Reads the id of the host held in the cell, to compare it with the host named in
                // the requested device id.
                BRIVOLIX.Core.Audio.HostId l = ((BRIVOLIX.Core.Audio.IAudioHost) LanguagePrimitives.IntrinsicFunctions.CheckThis<BRIVOLIX.MacOS.MacOSAudioApi>(this.@this.contents)).Id;
                // Host ids are compared with F# generic structural equality, so two equal ids
                // match even when they are different objects.
                if (!d.Equals(l, LanguagePrimitives.GenericEqualityComparer))
                {
                    throw new ArgumentException("Device is from different audio host", "deviceId.HostId");
                }
                // Only the bare device id string goes on to the host, because the host part has
                // already been checked to match.
                return ((BRIVOLIX.Core.Audio.IAudioHost) LanguagePrimitives.IntrinsicFunctions.CheckThis<BRIVOLIX.MacOS.MacOSAudioApi>(this.@this.contents)).CreateWavePlayerForDevice(e);
            }
        }
        /// <summary>
        /// Predicate that keeps a native device only if it can play sound.
        /// </summary>
        [Serializable]
        internal sealed class OutputDeviceFilter : FSharpFunc<NAudio.MacOS.AudioDevice, bool>
        {
            /// <summary>
            /// Shared instance, created once by the static constructor; the filter holds no state,
            /// so one object serves every call.
            /// </summary>
            internal static readonly MacOSAudioClosures.OutputDeviceFilter Instance;
            [DebuggerNonUserCode]
            internal OutputDeviceFilter()
            {
            }

            public override bool Invoke(NAudio.MacOS.AudioDevice d)
            {
                // A device with zero output channels, such as an input-only device, is rejected.
                return d.OutputChannels > 0;
            }
            static OutputDeviceFilter()
            {
                MacOSAudioClosures.OutputDeviceFilter.Instance = new MacOSAudioClosures.OutputDeviceFilter();
            }
        }
        /// <summary>
        /// Shared, stateless converter from a native device sequence to an F# list of core devices.
        /// </summary>
        [Serializable]
        internal sealed class DeviceListConverter : FSharpFunc<IEnumerable<NAudio.MacOS.AudioDevice>, Microsoft.FSharp.Collections.FSharpList<BRIVOLIX.Core.Audio.AudioDevice>>
        {
            internal static readonly MacOSAudioClosures.DeviceListConverter Instance;
            [DebuggerNonUserCode]
            internal DeviceListConverter()
            {
            }

            /// <summary>
            /// Keeps the devices that can play sound, as devices of this audio layer, in their order.
            /// </summary>
            public override Microsoft.FSharp.Collections.FSharpList<BRIVOLIX.Core.Audio.AudioDevice> Invoke(IEnumerable<NAudio.MacOS.AudioDevice> devices)
            {
                // Filter and map are lazy, so nothing runs until the list is built; the list then
                // holds a fixed result. For native devices with 2, 0 and 8 output channels, the
                // result has two core devices, made from the first and third.
                return ListModule.OfSeq<BRIVOLIX.Core.Audio.AudioDevice>(SeqModule.Map<NAudio.MacOS.AudioDevice, BRIVOLIX.Core.Audio.AudioDevice>(FuncConvert.FromFunc<NAudio.MacOS.AudioDevice, BRIVOLIX.Core.Audio.AudioDevice>(BRIVOLIX.MacOS.AudioDeviceModule.fromCoreAudioDevice), SeqModule.Filter<NAudio.MacOS.AudioDevice>(MacOSAudioClosures.OutputDeviceFilter.Instance, devices)));
            }
            static DeviceListConverter()
            {
                MacOSAudioClosures.DeviceListConverter.Instance = new MacOSAudioClosures.DeviceListConverter();
            }
        }
        /// <summary>
        /// Maps an optional native device to an optional core device, keeping the empty case.
        /// </summary>
        [Serializable]
        internal sealed class NativeDeviceConverter : FSharpFunc<FSharpOption<NAudio.MacOS.AudioDevice>, FSharpOption<BRIVOLIX.Core.Audio.AudioDevice>>
        {
            internal static readonly MacOSAudioClosures.NativeDeviceConverter Instance;
            [DebuggerNonUserCode]
            internal NativeDeviceConverter()
            {
            }

            public override FSharpOption<BRIVOLIX.Core.Audio.AudioDevice> Invoke(FSharpOption<NAudio.MacOS.AudioDevice> dOpt)
            {
                // In F#, None is stored as null, so a null reference here means no device and is
                // passed on as None.
                if ((object)dOpt != null)
                {
                }
                else
                {
                    return (FSharpOption<BRIVOLIX.Core.Audio.AudioDevice>) null;
                }
                FSharpOption<NAudio.MacOS.AudioDevice> d = dOpt;
                NAudio.MacOS.AudioDevice e = d.Value;
                // A present device is converted with the same function the list converter uses, so
                // single devices and lists come out alike.
                return FSharpOption<BRIVOLIX.Core.Audio.AudioDevice>.Some(BRIVOLIX.MacOS.AudioDeviceModule.fromCoreAudioDevice(e));
            }
            static NativeDeviceConverter()
            {
                MacOSAudioClosures.NativeDeviceConverter.Instance = new MacOSAudioClosures.NativeDeviceConverter();
            }
        }
        /// <summary>
        /// Attaches a handler to the captured listener's default output device event; it returns
        /// unit, which F# stores as null.
        /// </summary>
        [Serializable]
        internal sealed class DefaultDeviceChangedSubscriber : FSharpFunc<EventHandler<AudioDeviceListener.DefaultDeviceChangedEventArgs>, Unit>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AudioDeviceListener eventTarget;
            [DebuggerNonUserCode]
            internal DefaultDeviceChangedSubscriber(AudioDeviceListener eventTarget)
            {
                this.eventTarget = eventTarget;
            }
            public override Unit Invoke(EventHandler<AudioDeviceListener.DefaultDeviceChangedEventArgs> eventDelegate)
            {
                // The exact delegate passed here must later go to the unsubscriber, because event
                // removal finds handlers by delegate equality.
                eventTarget.DefaultOutputDeviceChanged += eventDelegate;
                return (Unit) null;
            }
        }
        /// <summary>
        /// Detaches a handler from the captured listener's default output device event.
        /// </summary>
        [Serializable]
        internal sealed class DefaultDeviceChangedUnsubscriber : FSharpFunc<EventHandler<AudioDeviceListener.DefaultDeviceChangedEventArgs>, Unit>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AudioDeviceListener eventTarget;
            [DebuggerNonUserCode]
            internal DefaultDeviceChangedUnsubscriber(AudioDeviceListener eventTarget)
            {
                this.eventTarget = eventTarget;
            }
            public override Unit Invoke(EventHandler<AudioDeviceListener.DefaultDeviceChangedEventArgs> eventDelegate)
            {
                // Removal matches by target and method, so a delegate made by another call to the
                // handler factory wraps a different object and will not detach this one.
                eventTarget.DefaultOutputDeviceChanged -= eventDelegate;
                return (Unit) null;
            }
        }
        /// <summary>
        /// Holds a curried F# callback taking sender, then event arguments, so it can be bound as
        /// an EventHandler target.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
        [SpecialName]
        [CompilationMapping(SourceConstructFlags.Closure)]
        internal sealed class DefaultDeviceChangedHandlerWrapper
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<object, FSharpFunc<AudioDeviceListener.DefaultDeviceChangedEventArgs, Unit>> callback;
            public DefaultDeviceChangedHandlerWrapper(FSharpFunc<object, FSharpFunc<AudioDeviceListener.DefaultDeviceChangedEventArgs, Unit>> callback)
            {
                this.callback = callback;
            }

            internal void Invoke(object delegateArg0, AudioDeviceListener.DefaultDeviceChangedEventArgs delegateArg1)
            {
                // InvokeFast applies both arguments in one call, without building the partial
                // function for the sender alone.
                FSharpFunc<object, AudioDeviceListener.DefaultDeviceChangedEventArgs>.InvokeFast<Unit>(this.callback, delegateArg0, delegateArg1);
            }
        }
        /// <summary>
        /// Shared, stateless factory that turns a curried F# callback into an EventHandler for
        /// default device changes.
        /// </summary>
        [Serializable]
        internal sealed class DefaultDeviceChangedHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<AudioDeviceListener.DefaultDeviceChangedEventArgs, Unit>>, EventHandler<AudioDeviceListener.DefaultDeviceChangedEventArgs>>
        {
            internal static readonly MacOSAudioClosures.DefaultDeviceChangedHandlerFactory Instance;
            [DebuggerNonUserCode]
            internal DefaultDeviceChangedHandlerFactory()
            {
            }

            public override EventHandler<AudioDeviceListener.DefaultDeviceChangedEventArgs> Invoke(FSharpFunc<object, FSharpFunc<AudioDeviceListener.DefaultDeviceChangedEventArgs, Unit>> callback)
            {
                // Every call creates a new wrapper, so each returned delegate is distinct and must
                // be kept if it is to be unsubscribed.
                return new EventHandler<AudioDeviceListener.DefaultDeviceChangedEventArgs>(new MacOSAudioClosures.DefaultDeviceChangedHandlerWrapper(callback).Invoke);
            }
            static DefaultDeviceChangedHandlerFactory()
            {
                MacOSAudioClosures.DefaultDeviceChangedHandlerFactory.Instance = new MacOSAudioClosures.DefaultDeviceChangedHandlerFactory();
            }
        }
        /// <summary>
        /// Carries the logger and the default device subject for the handler that reacts to default
        /// device changes.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
        [SpecialName]
        [CompilationMapping(SourceConstructFlags.Closure)]
        internal sealed class DefaultDeviceChangedObserver
        {
            public ILogger<BRIVOLIX.MacOS.MacOSAudioApi> Logger;
            /// <summary>
            /// Subject holding the latest default device; a BehaviorSubject replays its current
            /// value to each new subscriber.
            /// </summary>
            public BehaviorSubject<FSharpOption<AudioDevice>> nativeDefaultDevice;
            public DefaultDeviceChangedObserver(ILogger<BRIVOLIX.MacOS.MacOSAudioApi> ml, System.Reactive.Subjects.BehaviorSubject<FSharpOption<NAudio.MacOS.AudioDevice>> nativeDefaultDevice)
            {
                this.Logger = ml;
                this.nativeDefaultDevice = nativeDefaultDevice;
            }

            /// <summary>
            /// The event's default device is always pushed as Some, so this path never sets the
            /// subject to None.
            /// </summary>
            internal void Invoke(AudioDeviceListener.DefaultDeviceChangedEventArgs args)
            {
                // The change is logged at debug level before the new value goes to subscribers.
                FSharp.Logf.logf<Unit>((ILogger) this.Logger, LogLevel.Debug, (Microsoft.FSharp.Core.PrintfFormat<Unit, Unit, string, Unit>) new Microsoft.FSharp.Core.PrintfFormat<Unit, Unit, string, Unit, Unit>("default device changed"));
                ((SubjectBase<FSharpOption<AudioDevice>>) this.nativeDefaultDevice).OnNext(FSharpOption<NAudio.MacOS.AudioDevice>.Some(args.DefaultDevice));
            }
        }
        /// <summary>
        /// Attaches a handler to the captured listener's device list event; the same delegate rules
        /// hold as for the default device event.
        /// </summary>
        [Serializable]
        internal sealed class DevicesChangedSubscriber : FSharpFunc<EventHandler<AudioDeviceListener.DevicesChangedEventArgs>, Unit>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AudioDeviceListener eventTarget;
            [DebuggerNonUserCode]
            internal DevicesChangedSubscriber(AudioDeviceListener eventTarget)
            {
                this.eventTarget = eventTarget;
            }
            public override Unit Invoke(EventHandler<AudioDeviceListener.DevicesChangedEventArgs> eventDelegate)
            {
                // The delegate given here must be the one later passed to the unsubscriber below.
                eventTarget.DevicesChanged += eventDelegate;
                return (Unit) null;
            }
        }
        /// <summary>
        /// Detaches a device list handler; only a delegate equal to the one attached is removed.
        /// </summary>
        [Serializable]
        internal sealed class DevicesChangedUnsubscriber : FSharpFunc<EventHandler<AudioDeviceListener.DevicesChangedEventArgs>, Unit>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AudioDeviceListener eventTarget;
            [DebuggerNonUserCode]
            internal DevicesChangedUnsubscriber(AudioDeviceListener eventTarget)
            {
                this.eventTarget = eventTarget;
            }
            public override Unit Invoke(EventHandler<AudioDeviceListener.DevicesChangedEventArgs> eventDelegate)
            {
                // A delegate that was never attached is ignored by event removal, and no error is
                // raised.
                eventTarget.DevicesChanged -= eventDelegate;
                return (Unit) null;
            }
        }
        /// <summary>
        /// Adapts a curried F# callback for device list changes to the two-argument shape
        /// EventHandler needs.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
        [SpecialName]
        [CompilationMapping(SourceConstructFlags.Closure)]
        internal sealed class DevicesChangedHandlerWrapper
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<object, FSharpFunc<AudioDeviceListener.DevicesChangedEventArgs, Unit>> callback;
            public DevicesChangedHandlerWrapper(FSharpFunc<object, FSharpFunc<AudioDeviceListener.DevicesChangedEventArgs, Unit>> callback)
            {
                this.callback = callback;
            }

            internal void Invoke(object delegateArg0, AudioDeviceListener.DevicesChangedEventArgs delegateArg1)
            {
                FSharpFunc<object, AudioDeviceListener.DevicesChangedEventArgs>.InvokeFast<Unit>(this.callback, delegateArg0, delegateArg1);
            }
        }
        /// <summary>
        /// Shared, stateless factory for device list change handlers; each call wraps the callback
        /// in a new object.
        /// </summary>
        [Serializable]
        internal sealed class DevicesChangedHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<AudioDeviceListener.DevicesChangedEventArgs, Unit>>, EventHandler<AudioDeviceListener.DevicesChangedEventArgs>>
        {
            internal static readonly MacOSAudioClosures.DevicesChangedHandlerFactory Instance;
            [DebuggerNonUserCode]
            internal DevicesChangedHandlerFactory()
            {
            }

            public override EventHandler<AudioDeviceListener.DevicesChangedEventArgs> Invoke(FSharpFunc<object, FSharpFunc<AudioDeviceListener.DevicesChangedEventArgs, Unit>> callback)
            {
                // As with the default device factory, keep the returned delegate so it can be
                // passed to the unsubscriber.
                return new EventHandler<AudioDeviceListener.DevicesChangedEventArgs>(new MacOSAudioClosures.DevicesChangedHandlerWrapper(callback).Invoke);
            }
            static DevicesChangedHandlerFactory()
            {
                MacOSAudioClosures.DevicesChangedHandlerFactory.Instance = new MacOSAudioClosures.DevicesChangedHandlerFactory();
            }
        }
        /// <summary>
        /// Carries the logger and the device list subject for the handler that reacts to device
        /// list changes.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
        [SpecialName]
        [CompilationMapping(SourceConstructFlags.Closure)]
        internal sealed class DevicesChangedObserver
        {
            public ILogger<BRIVOLIX.MacOS.MacOSAudioApi> Logger;
            public BehaviorSubject<IEnumerable<AudioDevice>> allNativeDevices;
            public DevicesChangedObserver(ILogger<BRIVOLIX.MacOS.MacOSAudioApi> ml, System.Reactive.Subjects.BehaviorSubject<IEnumerable<NAudio.MacOS.AudioDevice>> allNativeDevices)
            {
                this.Logger = ml;
                this.allNativeDevices = allNativeDevices;
            }

            /// <summary>
            /// The event's devices are copied into an F# list before being published, so every
            /// subscriber gets the same fixed snapshot instead of a sequence that could change or
            /// be enumerated again.
            /// </summary>
            internal void Invoke(AudioDeviceListener.DevicesChangedEventArgs args)
            {
                FSharp.Logf.logf<Unit>((ILogger) this.Logger, LogLevel.Debug, (Microsoft.FSharp.Core.PrintfFormat<Unit, Unit, string, Unit>) new Microsoft.FSharp.Core.PrintfFormat<Unit, Unit, string, Unit, Unit>("device list changed"));
                ((SubjectBase<IEnumerable<AudioDevice>>) this.allNativeDevices).OnNext((IEnumerable<NAudio.MacOS.AudioDevice>) SeqModule.ToList<AudioDevice>(args.Devices));
            }
        }
        /// <summary>
        /// Shared, stateless factory that opens an AudioToolbox reader for a path.
        /// </summary>
        [Serializable]
        internal sealed class AudioToolboxReaderFactory : FSharpFunc<string, AudioToolboxReader>
        {
            internal static readonly MacOSAudioClosures.AudioToolboxReaderFactory Instance;
            [DebuggerNonUserCode]
            internal AudioToolboxReaderFactory()
            {
            }

            public override AudioToolboxReader Invoke(string path)
            {
                // The path is parsed as a Uri, so it must be absolute: a relative path makes the
                // Uri constructor throw UriFormatException before any reader is created.
                return new AudioToolboxReader(new Uri(path), false);
            }
            static AudioToolboxReaderFactory()
            {
                MacOSAudioClosures.AudioToolboxReaderFactory.Instance = new MacOSAudioClosures.AudioToolboxReaderFactory();
            }
        }
    }
}
