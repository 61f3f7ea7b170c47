#!/usr/bin/env bash
# Builds the library and runs the tests with xunit's console runner under Mono and Xvfb.
set -e
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null; then
	apt-get update
	DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete xvfb xauth
fi
dotnet build tests/Tests.csproj -c Release -o tests/bin/out -nologo -v q
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net4*/xunit.console.exe | tail -n 1)
xvfb-run -a mono "$runner" tests/bin/out/Tests.dll -parallel none
