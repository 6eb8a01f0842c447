#!/usr/bin/env bash
# Starts the web console on http://127.0.0.1:<port>/ : nginx (nginx-light) in front of
# fastcgi-mono-server4 serving site/ (built by Web/Web.csproj; built here when missing).
#   bash start-web.sh [port]        port: argument, else $WEB_PORT, else 8080
# Per-run files (nginx conf, pids, logs, temp dirs, fastcgi socket) go to $WEB_RUN_DIR (default
# <repo>/run/web). $PRINEMEX_DB, when set, replaces the database file named in web.config.
# Stop it with: bash stop-web.sh (same WEB_RUN_DIR).
set -euo pipefail
root=$(cd "$(dirname "$0")" && pwd)
port=${1:-${WEB_PORT:-8080}}
run=${WEB_RUN_DIR:-$root/run/web}
[ -f "$root/site/bin/Web.dll" ] || dotnet build "$root/Web/Web.csproj" -c Release -nologo -v q
bash "$root/stop-web.sh" >/dev/null 2>&1 || true
mkdir -p "$run/logs" "$run/tmp" "$root/run"
rm -f "$run/fastcgi.sock"
export MONO_IOMAP=all
# TMPDIR: ASP.NET compiles markup pages under it.
TMPDIR="$run/tmp" nohup fastcgi-mono-server4 --applications=/:"$root/site" --socket=unix:"$run/fastcgi.sock" \
  --logfile="$run/logs/fastcgi.log" >"$run/logs/fastcgi.out" 2>&1 </dev/null &
echo $! >"$run/fastcgi.pid"
user=""; [ "$(id -u)" = 0 ] && user="user root;"
cat >"$run/nginx.conf" <<CONF
$user
worker_processes 1;
pid $run/nginx.pid;
error_log $run/logs/error.log;
events { worker_connections 256; }
http {
    include /etc/nginx/mime.types;
    access_log $run/logs/access.log;
    client_body_temp_path $run/tmp/body;
    fastcgi_temp_path $run/tmp/fastcgi;
    proxy_temp_path $run/tmp/proxy;
    uwsgi_temp_path $run/tmp/uwsgi;
    scgi_temp_path $run/tmp/scgi;
    server {
        listen 127.0.0.1:$port;
        root $root/site;
        location ^~ /javascript/ { alias /usr/share/javascript/; }
        # The libraries that main.master asks for, from Debian: libjs-jquery (its 3.6.1 for 3.6.0), and in the
        # same versions libjs-jquery-ui and its base theme, libjs-jquery-datatables, libjs-moment.
        location = /js/jquery-3.6.0.min.js { alias /usr/share/javascript/jquery/jquery.min.js; }
        location = /js/jquery-ui-1.13.2.min.js { alias /usr/share/javascript/jquery-ui/jquery-ui.min.js; }
        location = /js/dataTables-1.11.5.js { alias /usr/share/javascript/jquery-datatables/jquery.dataTables.js; }
        location = /js/moment-2.29.4.min.js { alias /usr/share/javascript/moment/moment.min.js; }
        location = /css/ralvorix/jquery-ui-1.13.2.custom.css { alias /usr/share/javascript/jquery-ui/themes/base/jquery-ui.min.css; }
        location ^~ /css/ralvorix/images/ { alias /usr/share/javascript/jquery-ui/themes/base/images/; }
        # The code names the site's folder configuration/ also Configuration/ (IIS, the product's host, resolves
        # paths whatever their case): sent to the folder, so that the page's relative URLs and posts go there too.
        location ^~ /Configuration/ { rewrite ^/Configuration/(.*)\$ /configuration/\$1 redirect; }
        # The page-visibility scripts that main.master names: npm's visibilityjs, installed by the web build.
        location = /js/visibility.core.js { alias $root/node_modules/visibilityjs/lib/visibility.core.js; }
        location = /js/visibility.fallback.js { alias $root/node_modules/visibilityjs/lib/visibility.fallback.js; }
        location = /js/visibility.timers.js { alias $root/node_modules/visibilityjs/lib/visibility.timers.js; }
        location ~* ^/(bin|App_Code|App_Data)/ { return 404; }
        location ~* \.(png|gif|jpe?g|svg|ico|cur|ttf|woff2?|js|css|map)\$ { try_files \$uri =404; }
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass unix:$run/fastcgi.sock;
        }
    }
}
CONF
nginx -p "$run" -c "$run/nginx.conf" -e "$run/logs/error.log"
for _ in $(seq 1 120); do
  [ -S "$run/fastcgi.sock" ] && break
  sleep 0.5
done
if [ ! -S "$run/fastcgi.sock" ]; then
  echo "fastcgi-mono-server4 did not start:" >&2; tail -5 "$run/logs/fastcgi.out" >&2
  bash "$root/stop-web.sh"; exit 1
fi
echo "web console: http://127.0.0.1:$port/ (logs in $run/logs)"
