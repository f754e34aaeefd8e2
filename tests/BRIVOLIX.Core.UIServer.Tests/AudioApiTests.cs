/*
 * Runs the app with the macOS audio host and a test host, then drives its audio API over HTTP.
 * Call posts the JSON-encoded arguments to "/IAudioApi/" plus a method name and decodes the reply
 * with the same F#-aware options; Ok unwraps results and fails with the user-facing error text.
 * Renderers are created with BRIVOLIX_AUDIO_OUT pointing at a WAV file, sounds are written with a
 * sample value that is never zero, and the tests read the output back, keep the non-zero samples
 * and compare them with the source in order. AudioApp owns the running app, the temp folder and
 * the renderers.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using BRIVOLIX.Core.Audio;
using BRIVOLIX.Core.Remoting;
using BRIVOLIX.MacOS;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using NAudio.Wave;
using Xunit;
using static FSharp.Osc;

namespace BRIVOLIX.Core.UIServer.Tests
{
    /// <summary>
    /// The program's audio API over HTTP, with the macOS audio host on the stand-in device (and the
    /// test host beside it). The renderers write what they play to BRIVOLIX_AUDIO_OUT, which is
    /// process-wide: these tests are in the non-parallel collection.
    /// </summary>
    [Collection(Port30303Collection.Name)]
    public class AudioApiTests
    {
        /// <summary>
        /// Two channels; getDevices is expected to list this device first, then the test host's
        /// device.
        /// </summary>
        static readonly AudioDevice StandIn = new AudioDevice(new AudioDeviceId(HostId.AppleCoreAudio, "standin-output-0"), "Stand-in Output", 2);
        static readonly PackedChannelMap<double> Unity = new PackedChannelMap<double>(1, new[] { 1.0, 1.0 });
        /// <summary>
        /// Identity routing: the left input goes only to the left output, the right input only to
        /// the right.
        /// </summary>
        static readonly double[][] Straight = { new[] { 1.0, 0.0 }, new[] { 0.0, 1.0 } };
        const int Rate = 48000;

        /// <summary>
        /// Built once and shared by every request and reply, so arguments and results use the same
        /// union encoding.
        /// </summary>
        static readonly JsonSerializerOptions Json = CreateJson();

        static JsonSerializerOptions CreateJson()
        {
            var json = new JsonSerializerOptions { IncludeFields = true };
            // Unions are written with their case name as an external tag and fieldless cases as
            // bare names; the window check in ARenderersNewOutputDeviceIsPushedToTheWindow reads
            // messages in this shape.
            JsonFSharpOptions.Default().WithUnionExternalTag().WithUnionUnwrapFieldlessTags().AddToJsonSerializerOptions(json);
            return json;
        }

        /// <summary>
        /// The arguments go out as one JSON array, which is the request body.
        /// </summary>
        static string Args(params object[] args) => JsonSerializer.Serialize(args, Json);

        static async Task<T> Call<T>(string field, params object[] args)
        {
            var (status, body) = await Net.Call(RunningApp.Port, "/IAudioApi/" + field, Args(args));
            // The response body is the assertion message, so a failed call shows the server's
            // reply.
            Assert.True(status == HttpStatusCode.OK, body);
            return JsonSerializer.Deserialize<T>(body, Json);
        }

        static T Ok<T>(FSharpResult<T, ErrorMessage<string>> result)
        {
            Assert.True(result.IsOk, result.IsError ? ErrorMessageModule.toUserString(result.ErrorValue) : "");
            return result.ResultValue;
        }

        static async Task<AudioRendererId> CreateRenderer(string outPath = null)
        {
            // The variable is set only around the create call and cleared in finally, so the
            // renderer reads it while being created and later renderers get no file unless asked;
            // a null path means no output file.
            Environment.SetEnvironmentVariable("BRIVOLIX_AUDIO_OUT", outPath);
            try
            {
                return Ok(await Call<FSharpResult<AudioRendererId, ErrorMessage<string>>>("createRenderer", Tuple.Create(StandIn.Id, Unity)));
            }
            finally
            {
                Environment.SetEnvironmentVariable("BRIVOLIX_AUDIO_OUT", null);
            }
        }

        static Task<FSharpResult<Unit, ErrorMessage<string>>> LoadSound(AudioRendererId id, Guid instId, string path) =>
            Call<FSharpResult<Unit, ErrorMessage<string>>>("loadSound", Tuple.Create(id, instId, path));

        static Task<FSharpResult<Unit, ErrorMessage<string>>> SendCommands(params AudioCommand[] cmds) =>
            Call<FSharpResult<Unit, ErrorMessage<string>>>("sendCommands", ListModule.OfArray(cmds));

        static AudioCommand ToRenderer(AudioRendererId id, AudioRendererCommand cmd) =>
            AudioCommand.NewAudioRendererCommands(id, ListModule.OfArray(new[] { cmd }));

        /// <summary>
        /// Starts the instance with identity routing and Unity; the 0 and the empty array are
        /// passed as given.
        /// </summary>
        static AudioRendererCommand Start(Guid instId) =>
            AudioRendererCommand.NewStartInstance(new AudioCommands.StartInstance(instId, Straight, Unity, 0, new double[0]));

        /// <summary>A stereo sample that is never zero, left and right apart.</summary>
        static float Sample(int frame, int channel) => (channel == 0 ? 1 : -1) * (frame % 1000 + 1) / 1000f;

        /// <summary>
        /// Writes 32-bit float WAV, channel samples interleaved frame by frame, using Sample so
        /// every sample can later be checked by position.
        /// </summary>
        static string WriteSound(string dir, string name, int rate, int channels, int frames)
        {
            string path = Path.Combine(dir, name);
            using var writer = new WaveFileWriter(path, WaveFormat.CreateIeeeFloatWaveFormat(rate, channels));
            for (int f = 0; f < frames; f++)
                for (int c = 0; c < channels; c++)
                    writer.WriteSample(Sample(f, c));
            return path;
        }

        /// <summary>
        /// Gives 0 before the file exists, so the waits can poll from the moment the renderer is
        /// created.
        /// </summary>
        static long Length(string path) => File.Exists(path) ? new FileInfo(path).Length : 0;

        /// <summary>
        /// Frames at 48000 Hz, times two channels, times four bytes: Bytes(0.5) = 24000 × 2 × 4 =
        /// 192000.
        /// </summary>
        static long Bytes(double seconds) => (long)(seconds * Rate) * 2 * sizeof(float);

        static float[] ReadSamples(string path)
        {
            using var reader = new WaveFileReader(path);
            // The output must be 48 kHz stereo float, or the byte sizes from Bytes would not
            // match.
            Assert.Equal(WaveFormat.CreateIeeeFloatWaveFormat(Rate, 2), reader.WaveFormat);
            var samples = new float[reader.SampleCount * 2];
            // The buffer holds two samples per frame and is cut to the count Read actually
            // returns.
            return samples.Take(reader.ToSampleProvider().Read(samples, 0, samples.Length)).ToArray();
        }

        /// <summary>Asserts the sound's samples are played from its start, whole and in order.</summary>
        static float[] AssertPlaysTheSound(string outPath)
        {
            // Sample is never zero, so dropping zeros removes the silence before the start and
            // after the stop; sample i is then frame i/2, channel i%2, e.g. played[3] = Sample(1,
            // 1) = −0.002.
            float[] played = ReadSamples(outPath).Where(s => s != 0f).ToArray();
            Assert.NotEmpty(played);
            for (int i = 0; i < played.Length; i++)
                Assert.Equal(Sample(i / 2, i % 2), played[i], 1e-6f);
            return played;
        }

        [Fact]
        public async Task TheHostsDevicesDefaultHostAndDefaultDeviceAreListed()
        {
            using var audio = await AudioApp.Start();

            Assert.Equal(new[] { StandIn, TestAudioHost.Device }, await Call<AudioDevice[]>("getDevices"));
            Assert.Equal(HostId.AppleCoreAudio, await Call<HostId>("getDefaultHost"));
            Assert.Equal(FSharpOption<AudioDevice>.Some(StandIn), await Call<FSharpOption<AudioDevice>>("getDefaultDevice"));
        }

        [Fact]
        public async Task ASoundFileLoadedIntoANewRendererHasItsInfoRead()
        {
            using var audio = await AudioApp.Start();
            var id = await CreateRenderer();
            var instId = Guid.NewGuid();

            Ok(await LoadSound(id, instId, WriteSound(audio.Dir, "mono.wav", 44100, 1, 4410)));

            var info = Ok(await Call<FSharpResult<SoundInstanceInfo, ErrorMessage<string>>>("readSoundInstanceInfo", Tuple.Create(id, instId)));
            Assert.Equal(new SoundInstanceInfo(1, 44100), info);
        }

        [Fact]
        public async Task AStartedInstanceIsMixedIntoTheRenderersOutputUntilItIsStopped()
        {
            using var audio = await AudioApp.Start();
            string outPath = Path.Combine(audio.Dir, "out.wav");
            var id = await CreateRenderer(outPath);
            var instId = Guid.NewGuid();
            // Three seconds of sound, 144000 frames, long enough to still be playing when it is
            // stopped.
            const int frames = 3 * Rate;
            Ok(await LoadSound(id, instId, WriteSound(audio.Dir, "sound.wav", Rate, 2, frames)));

            Ok(await SendCommands(ToRenderer(id, Start(instId))));
            // Stops only once half a second has reached the file, so the sound has begun.
            await Net.WaitUntil(() => Length(outPath) >= Bytes(0.5));
            Ok(await SendCommands(ToRenderer(id, AudioRendererCommand.NewStopInstance(new AudioCommands.StopInstance(0, instId)))));
            // The player mixes up to about a second ahead of what has reached the file.
            long stoppedAt = Length(outPath);
            // Waits two more seconds past the stop, enough for the audio mixed ahead to be written
            // and silence to follow.
            await Net.WaitUntil(() => Length(outPath) >= stoppedAt + Bytes(2));
            // Ending the renderers stops the writing before the file is read.
            audio.DisposeRenderers();

            // Played from its start, cut off before its end, silence after the stop.
            Assert.True(AssertPlaysTheSound(outPath).Length < frames * 2, "the stop cuts the sound off");
            // The last 0.3 s is 115200 bytes, 28800 float samples, and all must be zero.
            Assert.All(ReadSamples(outPath).TakeLast((int)(Bytes(0.3) / sizeof(float))), s => Assert.Equal(0f, s));
        }

        [Fact]
        public async Task AnOscMessageAmongTheCommandsReachesTheSendConnectionAfterItsPredelay()
        {
            using var audio = await AudioApp.Start();
            int port = Net.FreePort();
            // Each message is stored with its arrival time on the same stopwatch used for sentAt.
            var received = new ConcurrentQueue<(OscMessage Msg, long At)>();
            var clock = Stopwatch.StartNew();
            using var receiver = new OscUdpServer(IPAddress.Loopback, port,
                FuncConvert.FromFunc<OscMessage, FSharpAsync<Unit>>(m => { received.Enqueue((m, clock.ElapsedMilliseconds)); return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero(); }), null);
            receiver.Run();
            await Task.Delay(200); // the UDP receiver binds once it runs
            // The patch's first connection points at the receiver on the free port; a 200 reply
            // means the patch was accepted.
            var patch = new NetworkPatch(new OscConnection(true, OscProtocol.UDP, "127.0.0.1", port), new OscConnection(false, OscProtocol.UDP, "127.0.0.1", 7002));
            Assert.Equal(HttpStatusCode.OK, (await Net.Call(RunningApp.Port, "/INetworkPatchApi/SetPatch", Args(patch))).Status);
            var msg = new OscMessage("/cue/go", ListModule.OfArray(new[] { OscAtom.NewOscInt32(7) }));

            // Taken before the call, so the gap measured covers the whole 300 predelay.
            long sentAt = clock.ElapsedMilliseconds;
            Ok(await SendCommands(AudioCommand.NewSendOscMessage(300, msg)));

            await Net.WaitUntil(() => received.Count == 1);
            Assert.Equal(msg, received.Single().Msg);
            Assert.True(received.Single().At - sentAt >= 300, "the message waits for its predelay");
        }

        [Fact]
        public async Task ABroadcastCommandListReachesEveryRenderer()
        {
            using var audio = await AudioApp.Start();
            string[] outPaths = { Path.Combine(audio.Dir, "out1.wav"), Path.Combine(audio.Dir, "out2.wav") };
            // One tenth of a second, 4800 frames; both renderers load it under the same instance
            // id.
            string sound = WriteSound(audio.Dir, "sound.wav", Rate, 2, Rate / 10);
            var instId = Guid.NewGuid();
            foreach (var outPath in outPaths)
                Ok(await LoadSound(await CreateRenderer(outPath), instId, sound));

            // broadcast names no renderer, so one start command has to reach both.
            var (status, _) = await Net.Call(RunningApp.Port, "/IAudioApi/broadcast", Args(ListModule.OfArray(new[] { Start(instId) })));

            Assert.Equal(HttpStatusCode.OK, status);
            await Net.WaitUntil(() => outPaths.All(p => Length(p) >= Bytes(0.5)));
            audio.DisposeRenderers();
            // Each file must hold the whole sound: 4800 frames × 2 = 9600 non-zero samples in
            // order.
            Assert.All(outPaths, p => Assert.Equal(Rate / 10 * 2, AssertPlaysTheSound(p).Length));
        }

        [Fact]
        public async Task ARenderersNewOutputDeviceIsPushedToTheWindow()
        {
            using var audio = await AudioApp.Start();
            var id = await CreateRenderer();
            string idJson = JsonSerializer.Serialize(id, Json);
            // Counts SetRendererOutputDevice messages whose first field is this renderer's id and
            // whose device id is StandIn's.
            int Pushes() => audio.App.Browser.Messages().Count(m =>
                m.ValueKind == JsonValueKind.Object && m.TryGetProperty("SetRendererOutputDevice", out var fields)
                && fields[0].GetRawText() == idJson && fields[1].GetProperty("Id").GetProperty("deviceId").GetString() == StandIn.Id.deviceId);
            // Creating the renderer already pushes once, so the later count must reach 2.
            await Net.WaitUntil(() => Pushes() == 1); // the device it was created on

            var (status, _) = await Net.Call(RunningApp.Port, "/IAudioApi/setOutputDevice", Args(id, StandIn.Id));

            Assert.Equal(HttpStatusCode.OK, status);
            await Net.WaitUntil(() => Pushes() == 2);
        }

        [Fact]
        public async Task AMissingDeviceRendererOrSoundFileIsAnsweredWithItsError()
        {
            using var audio = await AudioApp.Start();

            // An unknown device id is answered as Unknown with the text checked.
            var noDevice = await Call<FSharpResult<AudioRendererId, ErrorMessage<string>>>("createRenderer", Tuple.Create(new AudioDeviceId(HostId.AppleCoreAudio, "no-such-device"), Unity));
            Assert.Contains("No audio device found", ((ErrorMessage<string>.Unknown)noDevice.ErrorValue).msg);

            // A freshly made id was never created as a renderer, so the command list is refused.
            var noRenderer = await SendCommands(ToRenderer(AudioRendererId.create(), AudioRendererCommand.Clear));
            Assert.Contains("No audio renderer found", ((ErrorMessage<string>.Unknown)noRenderer.ErrorValue).msg);

            string missing = Path.Combine(audio.Dir, "missing.wav");
            var noFile = await LoadSound(await CreateRenderer(), Guid.NewGuid(), missing);
            // A missing file comes back as AudioFileNotFound carrying the exact path.
            Assert.Equal(ErrorMessage<string>.NewAudioFileNotFound(missing), noFile.ErrorValue);
        }

        /// <summary>The app run with the macOS audio host; disposing it ends the renderers it made.</summary>
        sealed class AudioApp : IDisposable
        {
            public readonly MacOSAudioApi Mac = new MacOSAudioApi(null, null);
            public readonly string Dir = Net.TempDir();
            public RunningApp App;

            public static async Task<AudioApp> Start()
            {
                var audio = new AudioApp();
                try
                {
                    // The app gets the macOS host together with the test host; if startup throws,
                    // Dispose removes the host and temp folder before rethrowing.
                    audio.App = await RunningApp.Start(AudioHostProviderModule.ofSeq(audio.Mac, new IAudioHost[] { new TestAudioHost() }));
                }
                catch (Exception)
                {
                    audio.Dispose();
                    throw;
                }
                return audio;
            }

            public void DisposeRenderers()
            {
                // Each renderer is disposed only by the loop that removed it from
                // AudioApi.renderers, which the tests share.
                foreach (var id in AudioApi.renderers.Keys)
                    if (AudioApi.renderers.TryRemove(id, out var renderer))
                        renderer.Dispose();
            }

            /// <summary>
            /// The app is ended first, then the renderers, the macOS host and the temp folder; an
            /// IOException while deleting the folder is ignored.
            /// </summary>
            public void Dispose()
            {
                App?.Dispose();
                DisposeRenderers();
                Mac.Dispose(true);
                try { Directory.Delete(Dir, true); } catch (IOException) { }
            }
        }
    }
}
