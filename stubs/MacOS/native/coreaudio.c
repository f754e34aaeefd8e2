/*
 * Stand-in for the CoreAudio hardware functions AudioObjectGetPropertyDataSize,
 * AudioObjectGetPropertyData, AudioObjectAddPropertyListener and AudioObjectRemovePropertyListener
 * (which 002 imports from /System/Library/Frameworks/AudioUnit.framework/AudioUnit).
 * It answers for the system object (its device list and default devices) and for one stand-in
 * output device (id, UID, name, model UID, nominal and actual sample rate, available rates and
 * stream configuration). Nothing here changes the device list, so registered listeners are only
 * kept until they are removed.
 */
#include <pthread.h>
#include <stddef.h>
#include <stdlib.h>
#include <string.h>
#include "standin.h"

typedef struct { UInt32 mSelector; UInt32 mScope; UInt32 mElement; } AudioObjectPropertyAddress;
typedef OSStatus (*AudioObjectPropertyListenerProc)(AudioObjectID inObjectID, UInt32 inNumberAddresses,
                                                    const AudioObjectPropertyAddress *inAddresses, void *inClientData);
typedef struct { Float64 mMinimum; Float64 mMaximum; } AudioValueRange;
typedef struct { UInt32 mNumberChannels; UInt32 mDataByteSize; void *mData; } AudioBuffer;
typedef struct { UInt32 mNumberBuffers; AudioBuffer mBuffers[1]; } AudioBufferList;

#define kAudioHardwareNoError 0
#define kAudioHardwareUnknownPropertyError ((OSStatus)FOURCC('w', 'h', 'o', '?'))
#define kAudioHardwareBadPropertySizeError ((OSStatus)FOURCC('!', 's', 'i', 'z'))
#define kAudioHardwareIllegalOperationError ((OSStatus)FOURCC('n', 'o', 'p', 'e'))
#define kAudioHardwareBadObjectError ((OSStatus)FOURCC('!', 'o', 'b', 'j'))

#define kAudioObjectPropertyScopeInput FOURCC('i', 'n', 'p', 't')
#define kAudioObjectPropertyScopeOutput FOURCC('o', 'u', 't', 'p')

static const AudioValueRange available_rates[] = { { 44100.0, 44100.0 }, { 48000.0, 48000.0 } };

AudioObjectID standin_device_for_uid(CFStringRef uid)
{
    return standin_cfstring_equals_ascii(uid, STANDIN_DEVICE_UID) ? STANDIN_DEVICE_ID : 0;
}

/* The value of a property, as the bytes a caller receives. */
typedef struct {
    unsigned char bytes[64];
    UInt32 size;
    UInt32 element_size; /* non-zero for arrays, which a smaller buffer receives in part */
    CFStringRef string;  /* a created string the caller owns, once handed over */
} PropertyValue;

static void set_bytes(PropertyValue *v, const void *data, UInt32 size, UInt32 element_size)
{
    memcpy(v->bytes, data, size);
    v->size = size;
    v->element_size = element_size;
}

static void set_string(PropertyValue *v, const char *text, int create)
{
    v->string = create ? standin_cfstring_from_ascii(text) : NULL;
    set_bytes(v, &v->string, sizeof(CFStringRef), 0);
}

static OSStatus system_property(const AudioObjectPropertyAddress *a, PropertyValue *v)
{
    AudioObjectID device = STANDIN_DEVICE_ID, none = 0;
    switch (a->mSelector) {
    case FOURCC('d', 'e', 'v', '#'): /* kAudioHardwarePropertyDevices: the device has no input side */
        set_bytes(v, &device, a->mScope == kAudioObjectPropertyScopeInput ? 0 : sizeof device, sizeof device);
        return kAudioHardwareNoError;
    case FOURCC('d', 'O', 'u', 't'): /* kAudioHardwarePropertyDefaultOutputDevice */
        set_bytes(v, &device, sizeof device, 0);
        return kAudioHardwareNoError;
    case FOURCC('d', 'I', 'n', ' '): /* kAudioHardwarePropertyDefaultInputDevice: none */
        set_bytes(v, &none, sizeof none, 0);
        return kAudioHardwareNoError;
    default:
        return kAudioHardwareUnknownPropertyError;
    }
}

static OSStatus device_property(const AudioObjectPropertyAddress *a, PropertyValue *v, int create)
{
    Float64 rate = STANDIN_DEVICE_SAMPLE_RATE;
    switch (a->mSelector) {
    case FOURCC('u', 'i', 'd', ' '): /* kAudioDevicePropertyDeviceUID */
        set_string(v, STANDIN_DEVICE_UID, create);
        return kAudioHardwareNoError;
    case FOURCC('m', 'u', 'i', 'd'): /* kAudioDevicePropertyModelUID */
        set_string(v, STANDIN_DEVICE_MODEL_UID, create);
        return kAudioHardwareNoError;
    case FOURCC('l', 'n', 'a', 'm'): /* kAudioObjectPropertyName */
        set_string(v, STANDIN_DEVICE_NAME, create);
        return kAudioHardwareNoError;
    case FOURCC('n', 'a', 'm', 'e'): /* kAudioDevicePropertyDeviceName: a C string */
        set_bytes(v, STANDIN_DEVICE_NAME, sizeof STANDIN_DEVICE_NAME, 0);
        return kAudioHardwareNoError;
    case FOURCC('n', 's', 'r', 't'): /* kAudioDevicePropertyNominalSampleRate */
    case FOURCC('a', 's', 'r', 't'): /* kAudioDevicePropertyActualSampleRate */
        set_bytes(v, &rate, sizeof rate, 0);
        return kAudioHardwareNoError;
    case FOURCC('n', 's', 'r', '#'): /* kAudioDevicePropertyAvailableNominalSampleRates */
        set_bytes(v, available_rates, sizeof available_rates, sizeof available_rates[0]);
        return kAudioHardwareNoError;
    case FOURCC('s', 'l', 'a', 'y'): { /* kAudioDevicePropertyStreamConfiguration: one output stream */
        AudioBufferList list;
        memset(&list, 0, sizeof list);
        if (a->mScope == kAudioObjectPropertyScopeOutput) {
            list.mNumberBuffers = 1;
            list.mBuffers[0].mNumberChannels = STANDIN_DEVICE_OUTPUT_CHANNELS;
        }
        set_bytes(v, &list, (UInt32)(offsetof(AudioBufferList, mBuffers) + list.mNumberBuffers * sizeof(AudioBuffer)), 0);
        return kAudioHardwareNoError;
    }
    default:
        return kAudioHardwareUnknownPropertyError;
    }
}

static OSStatus property(AudioObjectID id, const AudioObjectPropertyAddress *a, PropertyValue *v, int create)
{
    memset(v, 0, sizeof *v);
    if (a == NULL) return kAudioHardwareIllegalOperationError;
    if (id == STANDIN_SYSTEM_OBJECT) return system_property(a, v);
    if (id == STANDIN_DEVICE_ID) return device_property(a, v, create);
    return kAudioHardwareBadObjectError;
}

OSStatus AudioObjectGetPropertyDataSize(AudioObjectID inObjectID, const AudioObjectPropertyAddress *inAddress,
                                        UInt32 inQualifierDataSize, const void *inQualifierData, UInt32 *outDataSize)
{
    (void)inQualifierDataSize; (void)inQualifierData;
    PropertyValue v;
    OSStatus status = property(inObjectID, inAddress, &v, 0);
    if (status == kAudioHardwareNoError) *outDataSize = v.size;
    return status;
}

OSStatus AudioObjectGetPropertyData(AudioObjectID inObjectID, const AudioObjectPropertyAddress *inAddress,
                                    UInt32 inQualifierDataSize, const void *inQualifierData, UInt32 *ioDataSize, void *outData)
{
    (void)inQualifierDataSize; (void)inQualifierData;
    PropertyValue v;
    OSStatus status = property(inObjectID, inAddress, &v, 1);
    if (status != kAudioHardwareNoError) return status;
    UInt32 size = v.size;
    if (*ioDataSize < size) {
        if (v.element_size == 0) {
            if (v.string) CFRelease(v.string);
            return kAudioHardwareBadPropertySizeError;
        }
        size = *ioDataSize / v.element_size * v.element_size;
    }
    if (size > 0) memcpy(outData, v.bytes, size);
    *ioDataSize = size;
    return kAudioHardwareNoError;
}

/* Registered listeners, kept until removed. */
typedef struct {
    AudioObjectID object;
    AudioObjectPropertyAddress address;
    AudioObjectPropertyListenerProc proc;
    void *client_data;
} Listener;

static pthread_mutex_t listeners_lock = PTHREAD_MUTEX_INITIALIZER;
static Listener *listeners;
static size_t listener_count, listener_capacity;

static int same_listener(const Listener *l, AudioObjectID id, const AudioObjectPropertyAddress *a,
                         AudioObjectPropertyListenerProc proc, void *client_data)
{
    return l->object == id && l->address.mSelector == a->mSelector && l->address.mScope == a->mScope &&
           l->address.mElement == a->mElement && l->proc == proc && l->client_data == client_data;
}

OSStatus AudioObjectAddPropertyListener(AudioObjectID inObjectID, const AudioObjectPropertyAddress *inAddress,
                                        AudioObjectPropertyListenerProc inListener, void *inClientData)
{
    if (inObjectID != STANDIN_SYSTEM_OBJECT && inObjectID != STANDIN_DEVICE_ID) return kAudioHardwareBadObjectError;
    if (inAddress == NULL || inListener == NULL) return kAudioHardwareIllegalOperationError;
    pthread_mutex_lock(&listeners_lock);
    if (listener_count == listener_capacity) {
        size_t capacity = listener_capacity ? listener_capacity * 2 : 8;
        Listener *grown = realloc(listeners, capacity * sizeof(Listener));
        if (!grown) {
            pthread_mutex_unlock(&listeners_lock);
            return kAudioHardwareIllegalOperationError;
        }
        listeners = grown;
        listener_capacity = capacity;
    }
    listeners[listener_count++] = (Listener){ inObjectID, *inAddress, inListener, inClientData };
    pthread_mutex_unlock(&listeners_lock);
    return kAudioHardwareNoError;
}

OSStatus AudioObjectRemovePropertyListener(AudioObjectID inObjectID, const AudioObjectPropertyAddress *inAddress,
                                           AudioObjectPropertyListenerProc inListener, void *inClientData)
{
    if (inObjectID != STANDIN_SYSTEM_OBJECT && inObjectID != STANDIN_DEVICE_ID) return kAudioHardwareBadObjectError;
    if (inAddress == NULL) return kAudioHardwareIllegalOperationError;
    OSStatus status = kAudioHardwareIllegalOperationError;
    pthread_mutex_lock(&listeners_lock);
    for (size_t i = 0; i < listener_count; i++) {
        if (same_listener(&listeners[i], inObjectID, inAddress, inListener, inClientData)) {
            listeners[i] = listeners[--listener_count];
            status = kAudioHardwareNoError;
            break;
        }
    }
    pthread_mutex_unlock(&listeners_lock);
    return status;
}
