#!/usr/bin/env bash
# Starts the scanning service (built by build.sh) on the database <repo root>/run/prinemex.db.
# It logs to the console and to Service/bin/Release/net10.0/log/PrineMex.log; Ctrl+C or SIGTERM stops it.
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p run
exec dotnet Service/bin/Release/net10.0/PrineMex.dll "$@"
