#!/usr/bin/env bash
# Builds the library and runs the tests with xunit's console runner under Mono and Xvfb.
set -e
cd "$(dirname "$0")"
packages=""
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null; then
	packages="mono-complete xvfb xauth"
fi
# The readout's labels are Chinese: without a CJK font they show as empty boxes.
if [ -z "$(fc-list :lang=zh 2>/dev/null)" ]; then
	packages="$packages fonts-wqy-microhei"
fi
if [ -n "$packages" ]; then
	apt-get update
	DEBIAN_FRONTEND=noninteractive apt-get install -y $packages
fi
dotnet build tests/Tests.csproj -c Release -o tests/bin/out -nologo -v q
runner=$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net4*/xunit.console.exe | tail -n 1)
set +e
xvfb-run -a mono "$runner" tests/bin/out/Tests.dll -parallel none | tee tests/bin/out/result.txt
status=${PIPESTATUS[0]}
# The plain closing line: passed and failed counts from the runner's summary.
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' tests/bin/out/result.txt |
	awk '{ print $1 - $2 - $3 - $4 " passed, " $2 + $3 " failed" }'
exit $status
