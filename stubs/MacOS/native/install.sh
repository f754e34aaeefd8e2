#!/usr/bin/env bash
# Builds the C stand-in for the macOS CoreFoundation / CoreAudio / AudioToolbox functions
# (stubs/MacOS/native/*.c) and installs it at the framework paths that 002_NAudio and the managed
# stand-ins in stubs/MacOS name in their DllImports. One library is built; each framework path is a
# symbolic link to it, so all paths load the same library and share its state.
# Needs gcc (installed with apt-get when missing) and root (it writes under /System and /usr/local).
# Safe to run again: it rebuilds and relinks.
set -euo pipefail

here="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
lib_dir=/usr/local/lib/macos-standin
lib="$lib_dir/libmacos-standin.so"
frameworks=(
    /System/Library/Frameworks/AudioUnit.framework/AudioUnit
    /System/Library/Frameworks/AudioToolbox.framework/AudioToolbox
    /System/Library/Frameworks/CoreFoundation.framework/CoreFoundation
)

if ! command -v gcc >/dev/null 2>&1; then
    apt-get update
    apt-get install -y --no-install-recommends gcc libc6-dev
fi

mkdir -p "$lib_dir"
tmp="$(mktemp "$lib_dir/.build.XXXXXX")"
trap 'rm -f "$tmp"' EXIT
gcc -shared -fPIC -O2 -Wall -Wextra -o "$tmp" "$here"/*.c -lpthread
chmod 0755 "$tmp"
mv -f "$tmp" "$lib"
trap - EXIT

for path in "${frameworks[@]}"; do
    mkdir -p "$(dirname "$path")"
    ln -sfn "$lib" "$path"
done
echo "macOS stand-in library installed at: ${frameworks[*]}"
