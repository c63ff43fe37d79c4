#!/usr/bin/env bash
# Builds the program and its tests, then runs the tests on Mono in a network namespace that holds
# loopback alone, since the receiver broadcasts on every network interface.
set -euo pipefail
cd "$(dirname "$0")"
export DOTNET_CLI_TELEMETRY_OPTOUT=1 DOTNET_NOLOGO=1
if ! command -v mono >/dev/null || ! command -v ip >/dev/null; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete iproute2
fi
# restoring needs the network, so the build comes before the namespace
dotnet build tests/TapMouse.Tests.csproj
unshare -n sh -c 'ip link set lo up && dotnet test tests/TapMouse.Tests.csproj --no-build'
