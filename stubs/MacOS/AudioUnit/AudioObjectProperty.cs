// Stand-in for the AudioUnit namespace's CoreAudio property enums of the macOS bindings
// (AudioObjectPropertySelector, AudioObjectPropertyScope, AudioObjectPropertyElement).
namespace AudioUnit
{
    public enum AudioObjectPropertySelector : uint
    {
        Devices = 1684370979, // 'dev#'
        DefaultInputDevice = 1682533920, // 'dIn '
        DefaultOutputDevice = 1682929012, // 'dOut'
    }

    public enum AudioObjectPropertyScope : uint
    {
        Global = 1735159650, // 'glob'
        Input = 1768845428, // 'inpt'
        Output = 1869968496, // 'outp'
    }

    public enum AudioObjectPropertyElement : uint
    {
        Master = 0,
    }
}
