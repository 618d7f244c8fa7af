#!/usr/bin/env bash
# Builds and starts GPS Player under Mono: `./run.sh` starts it, `./run.sh test` builds
# everything and runs all tests. Both set what the program needs under Mono.
set -e
here="$(cd "$(dirname "$0")" && pwd)"
# The explorer stand-in is found on PATH; the code joins paths with backslashes.
export PATH="$here/stubs:$PATH" MONO_IOMAP=all
# Under the invariant culture the neutral-culture loops never end, so a real locale is needed.
case "${LANG:-C}" in C|C.*|POSIX) export LANG=en_US.UTF-8 ;; esac
# Forms need a display.
xvfb=()
[ -n "$DISPLAY" ] || xvfb=(xvfb-run -a -s "-screen 0 1280x800x24")

if [ "$1" = "test" ]; then
    "${xvfb[@]}" dotnet test "$here/tests/GPSPlayer.Tests/GPSPlayer.Tests.csproj"
else
    dotnet build "$here/src/GPSPlayer.csproj" > /dev/null
    # MapForm opens html/BaiduMap.htm relative to the working folder.
    cd "$here/src/bin/Debug/net48"
    exec "${xvfb[@]}" mono GPSPlayer.exe
fi
