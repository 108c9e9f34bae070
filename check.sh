#!/usr/bin/env bash
# Installs what this machine lacks, builds the library and runs its tests (as root).
set -euo pipefail
cd "$(dirname "$0")"
export DEBIAN_FRONTEND=noninteractive

apt-get update
apt-get install -y --no-install-recommends mono-devel libgdiplus

dotnet build tests/PrintXP.Tests
dotnet test tests/PrintXP.Tests --no-build
