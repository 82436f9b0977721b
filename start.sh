#!/usr/bin/env bash
# The start: builds the backend stand-in and the stand-in phone, starts the backend (its log:
# ${TMPDIR:-/tmp}/zalnetra-backend.log), then the app on the phone with this script's arguments
# (--data DIR, --assets DIR); the backend stops when the phone quits.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build stubs/Backend/Backend.csproj -nologo -v q
dotnet build stubs/AndroidHost/AndroidHost.csproj -nologo -v q
log="${TMPDIR:-/tmp}/zalnetra-backend.log"
mono stubs/Backend/bin/Debug/net48/Backend.exe >"$log" 2>&1 &
backend=$!
trap 'kill $backend 2>/dev/null' EXIT
until grep -q '^listening' "$log"; do
    kill -0 $backend 2>/dev/null || { cat "$log" >&2; exit 1; }
    sleep 0.2
done
mono stubs/AndroidHost/bin/Debug/net48/AndroidHost.exe "$@"
