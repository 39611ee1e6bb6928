#!/usr/bin/env bash
# Builds everything and runs all tests: an X display (Xvfb) for the WinForms tests, the private PostgreSQL
# (scripts/db.sh; stopped after unless it was running before) with the program's seed (scripts/seed.sh) for the
# database tests, then dotnet test under Mono.
set -eu
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
export GAG_TEST_CONNECTION="${GAG_TEST_CONNECTION:-Data Source=127.0.0.1;Port=${GAG_DB_PORT:-55432};Service Name=gag}"
xvfb=
db=
trap '[ -n "$xvfb" ] && kill $xvfb 2>/dev/null; [ -n "$db" ] && scripts/db.sh stop; true' EXIT
if [ -z "${DISPLAY:-}" ]; then
  Xvfb :97 -screen 0 1280x1024x24 >/dev/null 2>&1 &
  xvfb=$!
  export DISPLAY=:97
  sleep 1
fi
if ! /usr/lib/postgresql/15/bin/pg_isready -q -h 127.0.0.1 -p "${GAG_DB_PORT:-55432}"; then
  db=1
  scripts/db.sh start
fi
dotnet build GAG.sln -m:1 -nologo -v q
scripts/seed.sh
log=$(mktemp)
dotnet test GAG.sln -m:1 --no-build "$@" | tee "$log"
status=${PIPESTATUS[0]}
# one closing line for all test projects
awk '/^(Passed|Failed)!/ { gsub(",", ""); for (i = 1; i <= NF; i++) { if ($i == "Passed:") p += $(i+1); if ($i == "Failed:") f += $(i+1) } }
	END { printf "%d passed, %d failed\n", p, f }' "$log"
rm -f "$log"
exit $status
