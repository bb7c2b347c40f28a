#!/usr/bin/env bash
# Builds the solution and runs the xunit tests under Mono and Xvfb.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build NeoFiscalDriver.sln -c Release -nologo -v q
export MONO_IOMAP=all LANG=C.UTF-8
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
xvfb-run -a -s "-screen 0 1024x768x24" mono "$runner" tests/NeoFiscalDriver.Tests/bin/Release/net48/NeoFiscalDriver.Tests.dll -noshadow -parallel none "$@"
