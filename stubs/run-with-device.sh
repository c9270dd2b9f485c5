#!/usr/bin/env bash
# Stand-in for the host a laser device is plugged into: starts Xvfb when DISPLAY is unset, links
# two pseudo-terminals with socat (the program opens /tmp/ttyLaser, the device stand-in
# /tmp/ttyLaserDevice), builds and preloads ptyioctl.c so that Mono's SerialPort can open a pty,
# starts the device stand-in, runs the given command, then stops what it started.
set -eu
here=$(cd "$(dirname "$0")" && pwd)
pids=()
trap 'kill "${pids[@]}" 2>/dev/null || true' EXIT
if [ -z "${DISPLAY:-}" ]; then
    Xvfb :99 -screen 0 1024x768x24 >/dev/null 2>&1 &
    pids+=($!)
    export DISPLAY=:99
fi
socat pty,raw,echo=0,link=/tmp/ttyLaser pty,raw,echo=0,link=/tmp/ttyLaserDevice &
pids+=($!)
gcc -shared -fPIC -o /tmp/libptyioctl.so "$here/ptyioctl.c" -ldl
dotnet build "$here/LaserDevice" -o /tmp/LaserDevice -v q -nologo >/dev/null
while [ ! -e /tmp/ttyLaserDevice ]; do sleep 0.1; done
mono /tmp/LaserDevice/LaserDevice.exe /tmp/ttyLaserDevice &
pids+=($!)
LD_PRELOAD=/tmp/libptyioctl.so "$@"
