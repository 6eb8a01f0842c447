#!/usr/bin/env bash
# Builds the scanning service and the web console (into site/); "test" also builds and runs the tests.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Service/Service.csproj -c Release -nologo -v q
dotnet build Web/Web.csproj -c Release -nologo -v q
if [ "${1:-}" = "test" ]; then
  out=$(mktemp)
  rc=0
  dotnet test tests/Tests.csproj -c Release -nologo -v q --logger "console;verbosity=normal" 2>&1 | tee "$out" || rc=$?
  passed=$(grep -oP '^\s*Passed:\s*\K[0-9]+' "$out" | tail -1 || true)
  failed=$(grep -oP '^\s*Failed:\s*\K[0-9]+' "$out" | tail -1 || true)
  rm -f "$out"
  echo "${passed:-0} passed, ${failed:-0} failed"
  exit $rc
fi
