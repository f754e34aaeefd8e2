/*
 * Stand-in for the AudioToolbox queue functions AudioQueueGetProperty, AudioQueueSetProperty and
 * AudioQueueDispose (/System/Library/Frameworks/AudioToolbox.framework/AudioToolbox).
 * The queues themselves are the managed OutputAudioQueue stand-ins (stubs/MacOS/AudioToolbox); their
 * handles key a table of each queue's current device, which a queue without an entry takes to be
 * the default output device. The device properties of a queue are those of its current device.
 */
#include <pthread.h>
#include <stdlib.h>
#include "standin.h"

typedef void *AudioQueueRef;
typedef UInt32 AudioQueuePropertyID;

#define kAudio_ParamError (-50)
#define kAudioQueueErr_InvalidProperty (-66684)
#define kAudioQueueErr_InvalidPropertySize (-66683)
#define kAudioQueueErr_InvalidDevice (-66680)

#define kAudioQueueProperty_CurrentDevice FOURCC('a', 'q', 'c', 'd')
#define kAudioQueueDeviceProperty_SampleRate FOURCC('a', 'q', 's', 'r')
#define kAudioQueueDeviceProperty_NumberChannels FOURCC('a', 'q', 'd', 'c')

typedef struct QueueEntry {
    AudioQueueRef queue;
    CFStringRef current_device; /* retained UID */
    struct QueueEntry *next;
} QueueEntry;

static pthread_mutex_t queues_lock = PTHREAD_MUTEX_INITIALIZER;
static QueueEntry *queues;

static QueueEntry **find_entry(AudioQueueRef queue)
{
    QueueEntry **e = &queues;
    while (*e && (*e)->queue != queue) e = &(*e)->next;
    return e;
}

OSStatus AudioQueueGetProperty(AudioQueueRef inAQ, AudioQueuePropertyID inID, void *outData, UInt32 *ioDataSize)
{
    if (inAQ == NULL || outData == NULL || ioDataSize == NULL) return kAudio_ParamError;
    switch (inID) {
    case kAudioQueueProperty_CurrentDevice: {
        if (*ioDataSize < sizeof(CFStringRef)) return kAudioQueueErr_InvalidPropertySize;
        pthread_mutex_lock(&queues_lock);
        QueueEntry *e = *find_entry(inAQ);
        CFStringRef uid = e ? (CFStringRef)CFRetain(e->current_device) : standin_cfstring_from_ascii(STANDIN_DEVICE_UID);
        pthread_mutex_unlock(&queues_lock);
        *(CFStringRef *)outData = uid;
        *ioDataSize = sizeof(CFStringRef);
        return 0;
    }
    case kAudioQueueDeviceProperty_SampleRate:
        if (*ioDataSize < sizeof(Float64)) return kAudioQueueErr_InvalidPropertySize;
        *(Float64 *)outData = STANDIN_DEVICE_SAMPLE_RATE;
        *ioDataSize = sizeof(Float64);
        return 0;
    case kAudioQueueDeviceProperty_NumberChannels:
        if (*ioDataSize < sizeof(UInt32)) return kAudioQueueErr_InvalidPropertySize;
        *(UInt32 *)outData = STANDIN_DEVICE_OUTPUT_CHANNELS;
        *ioDataSize = sizeof(UInt32);
        return 0;
    default:
        return kAudioQueueErr_InvalidProperty;
    }
}

OSStatus AudioQueueSetProperty(AudioQueueRef inAQ, AudioQueuePropertyID inID, const void *inData, UInt32 inDataSize)
{
    if (inAQ == NULL || inData == NULL) return kAudio_ParamError;
    if (inID != kAudioQueueProperty_CurrentDevice) return kAudioQueueErr_InvalidProperty;
    if (inDataSize != sizeof(CFStringRef)) return kAudioQueueErr_InvalidPropertySize;
    CFStringRef uid = *(const CFStringRef *)inData;
    /* A NULL UID selects the default output device. */
    if (uid != NULL && standin_device_for_uid(uid) == 0) return kAudioQueueErr_InvalidDevice;
    OSStatus status = 0;
    pthread_mutex_lock(&queues_lock);
    QueueEntry **slot = find_entry(inAQ);
    QueueEntry *e = *slot;
    if (uid == NULL) {
        if (e) {
            *slot = e->next;
            CFRelease(e->current_device);
            free(e);
        }
    } else if (e) {
        CFRelease(e->current_device);
        e->current_device = (CFStringRef)CFRetain(uid);
    } else if ((e = malloc(sizeof *e)) != NULL) {
        *e = (QueueEntry){ inAQ, (CFStringRef)CFRetain(uid), queues };
        queues = e;
    } else {
        status = kAudio_ParamError;
    }
    pthread_mutex_unlock(&queues_lock);
    return status;
}

OSStatus AudioQueueDispose(AudioQueueRef inAQ, Boolean inImmediate)
{
    (void)inImmediate;
    if (inAQ == NULL) return kAudio_ParamError;
    pthread_mutex_lock(&queues_lock);
    QueueEntry **slot = find_entry(inAQ);
    QueueEntry *e = *slot;
    if (e) {
        *slot = e->next;
        CFRelease(e->current_device);
        free(e);
    }
    pthread_mutex_unlock(&queues_lock);
    return 0;
}
