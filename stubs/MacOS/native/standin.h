/*
 * Stand-in for the macOS CoreFoundation, CoreAudio (AudioObject*) and AudioToolbox (AudioQueue*)
 * C functions that 002_NAudio and the managed stand-ins in stubs/MacOS P/Invoke by their framework
 * paths. Shared declarations of the three parts; built into one library by install.sh.
 */
#ifndef MACOS_STANDIN_H
#define MACOS_STANDIN_H

#include <stdint.h>

typedef int32_t OSStatus;
typedef uint32_t UInt32;
typedef double Float64;
typedef uint16_t UniChar;
typedef long CFIndex;
typedef unsigned char Boolean;
typedef const void *CFTypeRef;
typedef const void *CFAllocatorRef;
typedef const struct StandInCFString *CFStringRef;
typedef struct { CFIndex location; CFIndex length; } CFRange;

#define FOURCC(a, b, c, d) ((UInt32)(((UInt32)(a) << 24) | ((UInt32)(b) << 16) | ((UInt32)(c) << 8) | (UInt32)(d)))

/* CoreFoundation */
CFStringRef CFStringCreateWithCharacters(CFAllocatorRef alloc, const UniChar *chars, CFIndex numChars);
CFIndex CFStringGetLength(CFStringRef str);
void CFStringGetCharacters(CFStringRef str, CFRange range, UniChar *buffer);
CFTypeRef CFRetain(CFTypeRef cf);
void CFRelease(CFTypeRef cf);
/* helpers shared by the parts (not CoreFoundation API, so not exported) */
#define STANDIN_INTERNAL __attribute__((visibility("hidden")))
STANDIN_INTERNAL CFStringRef standin_cfstring_from_ascii(const char *text);
STANDIN_INTERNAL int standin_cfstring_equals_ascii(CFStringRef str, const char *text);

/* The one stand-in output device, answered for by coreaudio.c and used by audiotoolbox.c. */
typedef UInt32 AudioObjectID;
#define STANDIN_SYSTEM_OBJECT 1u
#define STANDIN_DEVICE_ID 40u
#define STANDIN_DEVICE_UID "standin-output-0"
#define STANDIN_DEVICE_NAME "Stand-in Output"
#define STANDIN_DEVICE_MODEL_UID "standin-output-model"
#define STANDIN_DEVICE_SAMPLE_RATE 48000.0
#define STANDIN_DEVICE_OUTPUT_CHANNELS 2u
/* The device whose UID this is, or 0 (kAudioObjectUnknown). */
STANDIN_INTERNAL AudioObjectID standin_device_for_uid(CFStringRef uid);

#endif
