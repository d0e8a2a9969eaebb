#!/bin/bash
# Builds SetTouchPadStatus.exe and the stand-ins for its Windows host and ASUS touchpad driver, into build/:
# lib/libkernel32.so (stubs/kernel32.c), the current driver asus/AsTPCenter/x64/AsusTPApi.dll and the older one,
# without the high-priority pair, in asus-old/ (stubs/AsusTPApi.c), and Mono's registry with InstalledDir.
set -e
root="$(cd "$(dirname "$0")/.." && pwd)"
dotnet build "$root/src/SetTouchPadStatus/SetTouchPadStatus/SetTouchPadStatus.csproj"
mkdir -p "$root/build/lib" "$root/build/asus/AsTPCenter/x64" "$root/build/asus-old/AsTPCenter/x64"
gcc -shared -fPIC -o "$root/build/lib/libkernel32.so" "$root/stubs/kernel32.c" -ldl
gcc -shared -fPIC -o "$root/build/asus/AsTPCenter/x64/AsusTPApi.dll" "$root/stubs/AsusTPApi.c"
gcc -shared -fPIC -DOLDER_DRIVER -o "$root/build/asus-old/AsTPCenter/x64/AsusTPApi.dll" "$root/stubs/AsusTPApi.c"
key="$root/build/registry/LocalMachine/software/asus/asus smart gesture"
mkdir -p "$key"
echo "<values><value name=\"InstalledDir\" type=\"string\">$root/build/asus/</value></values>" > "$key/values.xml"
