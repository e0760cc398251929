#!/usr/bin/env bash
# Builds the solution and runs all tests under Mono in a virtual display.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Viewer.slnx -nologo -v q
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
out=$(mktemp)
status=0
xvfb-run -a mono "$runner" tests/Viewer.Tests/bin/Debug/net48/Viewer.Tests.dll -noshadow -parallel none | tee "$out" || status=$?
# The plain closing line: N passed, N failed.
awk '/Total: [0-9]+/ { gsub(",", ""); for (i = 1; i <= NF; i++) { if ($i == "Total:") t = $(i+1); if ($i == "Failed:") f = $(i+1); if ($i == "Errors:") e = $(i+1) } }
     END { printf "%d passed, %d failed\n", t - f - e, f + e }' "$out"
rm -f "$out"
exit $status
