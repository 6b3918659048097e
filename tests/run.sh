#!/usr/bin/env bash
# Builds everything, starts the stand-ins in stubs/, runs the tests against them and stops them again.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build stubs
Logging__LogLevel__Default=Warning dotnet stubs/bin/Debug/net10.0/LinkTimeStubs.dll &
stubs=$!
trap 'kill $stubs' EXIT
for _ in $(seq 30); do (exec 3<>/dev/tcp/127.0.0.1/18080) 2>/dev/null && break; sleep 1; done
dotnet test tests/LinkTimeSetupTool.Tests
