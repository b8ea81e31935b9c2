#!/usr/bin/env bash
# Builds QuaroVan, its tests and the stand-in's Jet SQL functions, and runs the tests under mono and Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
gcc -shared -fPIC -o stubs/jet.so stubs/jet.c -lm
dotnet build -nologo -v q tests/QuaroVan.Tests/QuaroVan.Tests.csproj
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
out=$(mktemp)
xvfb-run -a mono "$runner" tests/QuaroVan.Tests/bin/Debug/net48/QuaroVan.Tests.dll | tee "$out"
awk -F'[:,] *' '/Total:/ { print "tests: " $2 - $4 - $6 - $8 " passed, " $4 + $6 " failed" }' "$out"
rm -f "$out"
