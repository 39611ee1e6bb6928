#!/usr/bin/env bash
# Starts GAG.exe under Mono with what it needs here:
#   - the private PostgreSQL (scripts/db.sh) with the seed of scripts/seed.sh;
#   - the registry value GagTempPath (GAG's download folder) set to $GAG_TEMP_PATH (default ~/.cache/gag-temp);
#   - an X display: Xvfb :99 when DISPLAY is not set.
# Usage: scripts/start.sh [gag_admin|gag_other] [more GAG arguments]   (gag_admin writes news, gag_other reads)
set -eu
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
user="${1:-gag_admin}"; shift || true
con="Data Source=127.0.0.1;Port=${GAG_DB_PORT:-55432};Service Name=gag"
temp="${GAG_TEMP_PATH:-$HOME/.cache/gag-temp}"
dotnet build GAG.sln -v q -nologo >/dev/null
scripts/db.sh start
scripts/seed.sh
mkdir -p "$temp"
# GAG keeps its settings under HKCU\Software\<company>\<configuration>\<major.minor>.x.x of GAG.exe (none, none, 1.0).
csharp -e "Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@\"Software\\1.0.x.x\").SetValue(\"GagTempPath\", @\"$temp\");"
if [ -z "${DISPLAY:-}" ]; then
	Xvfb :99 -screen 0 1280x1024x24 >/dev/null 2>&1 &
	export DISPLAY=:99
	echo "No display: GAG runs on Xvfb :99"
fi
exec mono GAG/bin/Debug/GAG.exe "/uid:$user" "/pwd:$user" "/con:$con" "$@"
