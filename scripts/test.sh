#!/usr/bin/env bash
# Builds everything and runs all tests: an X display (Xvfb) for the WinForms tests, then dotnet test under Mono.
set -eu
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
if [ -z "${DISPLAY:-}" ]; then
  Xvfb :97 -screen 0 1280x1024x24 >/dev/null 2>&1 &
  xvfb=$!
  trap 'kill $xvfb 2>/dev/null || true' EXIT
  export DISPLAY=:97
  sleep 1
fi
dotnet test GAG.sln -m:1 "$@"
