#!/usr/bin/env bash
# Installs what this machine lacks, builds the library and runs its tests (as root).
set -euo pipefail
cd "$(dirname "$0")"
export DEBIAN_FRONTEND=noninteractive

apt-get update
apt-get install -y --no-install-recommends mono-devel libgdiplus socat

# Native stand-ins: stubs/native/X.c becomes stubs/native/libX.so.
for c in stubs/native/*.c; do
    gcc -Wall -O2 -shared -fPIC -o "stubs/native/lib$(basename "$c" .c).so" "$c" -ldl
done

dotnet build tests/PrintXP.Tests
# Serial tests open pseudo-terminals: the modem-control stand-in answers their ioctls.
LD_PRELOAD="$PWD/stubs/native/libptymodem.so" dotnet test tests/PrintXP.Tests --no-build
