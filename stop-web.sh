#!/usr/bin/env bash
# Stops the web console started by start-web.sh (same WEB_RUN_DIR, default <repo>/run/web).
root=$(cd "$(dirname "$0")" && pwd)
run=${WEB_RUN_DIR:-$root/run/web}
for name in nginx fastcgi; do
  if [ -f "$run/$name.pid" ]; then
    pid=$(cat "$run/$name.pid")
    kill "$pid" 2>/dev/null && for _ in $(seq 1 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.1; done
    rm -f "$run/$name.pid"
  fi
done
rm -f "$run/fastcgi.sock"
