#!/usr/bin/env bash
# Installs what the build and the tests need (Debian packages, as root), builds with dotnet and
# runs the xunit tests under mono on a virtual display with a window manager.
set -euo pipefail
cd "$(dirname "$0")/.."
export DEBIAN_FRONTEND=noninteractive
apt-get update
apt-get install -y mono-devel libmono-system-windows-forms4.0-cil libmono-sqlite4.0-cil xvfb xauth openbox sqlite3

dotnet build tests/transferts_vetements.Tests/transferts_vetements.Tests.csproj

Xvfb :98 -screen 0 1280x800x24 >/dev/null 2>&1 &
xvfb=$!
sleep 2
DISPLAY=:98 openbox >/dev/null 2>&1 &
openbox=$!
trap 'kill $openbox $xvfb 2>/dev/null || true' EXIT
sleep 1

paquets=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
status=0
DISPLAY=:98 MONO_IOMAP=all mono "$paquets/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" \
    tests/transferts_vetements.Tests/bin/Debug/net48/transferts_vetements.Tests.dll -parallel none | tee /tmp/xunit_transferts.log || status=$?
awk '/Total:/ { gsub(",", ""); t=$3; e=$5; f=$7; print t-e-f " passed, " e+f " failed" }' /tmp/xunit_transferts.log
exit $status
