#!/usr/bin/env bash
# Builds and starts the example, under Xvfb when there is no display.
set -e
cd "$(dirname "$0")"
dotnet build example/Example.csproj -c Release -o example/bin/out -nologo -v q
if [ -z "$DISPLAY" ]; then
	exec xvfb-run -a mono example/bin/out/Example.exe
fi
exec mono example/bin/out/Example.exe
