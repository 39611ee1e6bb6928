#!/usr/bin/env bash
# The program's seed on the running database of scripts/db.sh (built GAG.sln needed): the GAGLibrary example
# registered as an application with a release, then GAG/sql/seed.sql.
set -eu
cd "$(dirname "$0")/.."
port="${GAG_DB_PORT:-55432}"
example=examples/GAGLibrary.Example/bin/Debug
mono "$example/GAGLibrary.Example.exe" /uid:gag_admin /pwd:gag_admin "/con:Data Source=127.0.0.1;Port=$port;Service Name=gag" "/path:$example" >/dev/null || true
PGPASSWORD=gag_admin psql -X -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -p "$port" -U gag_admin -d gag -f GAG/sql/seed.sql
