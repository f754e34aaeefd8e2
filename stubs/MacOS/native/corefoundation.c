/*
 * Stand-in for CoreFoundation's CFString functions and CFRetain/CFRelease
 * (/System/Library/Frameworks/CoreFoundation.framework/CoreFoundation).
 * A CFStringRef points to a reference-counted block of UTF-16 characters; the managed CFString
 * stand-in (stubs/MacOS/CoreFoundation) creates and reads strings only through these functions.
 */
#include <stdlib.h>
#include <string.h>
#include "standin.h"

struct StandInCFString {
    int32_t refs;
    CFIndex length;
    UniChar chars[];
};

CFStringRef CFStringCreateWithCharacters(CFAllocatorRef alloc, const UniChar *chars, CFIndex numChars)
{
    (void)alloc;
    if (numChars < 0) return NULL;
    struct StandInCFString *s = malloc(sizeof(struct StandInCFString) + (size_t)numChars * sizeof(UniChar));
    if (!s) return NULL;
    s->refs = 1;
    s->length = numChars;
    if (numChars > 0) memcpy(s->chars, chars, (size_t)numChars * sizeof(UniChar));
    return s;
}

CFIndex CFStringGetLength(CFStringRef str)
{
    return str->length;
}

void CFStringGetCharacters(CFStringRef str, CFRange range, UniChar *buffer)
{
    memcpy(buffer, str->chars + range.location, (size_t)range.length * sizeof(UniChar));
}

CFTypeRef CFRetain(CFTypeRef cf)
{
    struct StandInCFString *s = (struct StandInCFString *)cf;
    __atomic_add_fetch(&s->refs, 1, __ATOMIC_SEQ_CST);
    return cf;
}

void CFRelease(CFTypeRef cf)
{
    struct StandInCFString *s = (struct StandInCFString *)cf;
    if (__atomic_sub_fetch(&s->refs, 1, __ATOMIC_SEQ_CST) == 0) free(s);
}

CFStringRef standin_cfstring_from_ascii(const char *text)
{
    CFIndex n = (CFIndex)strlen(text);
    UniChar chars[256];
    if (n > 256) n = 256;
    for (CFIndex i = 0; i < n; i++) chars[i] = (unsigned char)text[i];
    return CFStringCreateWithCharacters(NULL, chars, n);
}

int standin_cfstring_equals_ascii(CFStringRef str, const char *text)
{
    CFIndex n = (CFIndex)strlen(text);
    if (str->length != n) return 0;
    for (CFIndex i = 0; i < n; i++)
        if (str->chars[i] != (unsigned char)text[i]) return 0;
    return 1;
}
