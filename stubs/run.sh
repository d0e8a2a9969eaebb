#!/bin/bash
# Starts SetTouchPadStatus.exe under Mono, the stand-in for Windows, against what stubs/build.sh made:
# Mono's registry in build/registry, libkernel32.so in build/lib, and the driver's state in build/touchpad.state.
# MONO_REGISTRY_PATH and ASUSTP_STATE, when set, point elsewhere.
root="$(cd "$(dirname "$0")/.." && pwd)"
export MONO_REGISTRY_PATH="${MONO_REGISTRY_PATH:-$root/build/registry}"
export ASUSTP_STATE="${ASUSTP_STATE:-$root/build/touchpad.state}"
export LD_LIBRARY_PATH="$root/build/lib${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
exec mono "$root/src/SetTouchPadStatus/SetTouchPadStatus/bin/Debug/net48/SetTouchPadStatus.exe" "$@"
