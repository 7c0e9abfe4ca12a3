#!/usr/bin/env bash
# Builds AlvoFen, makes any missing database from the schema scripts in src/App_Data, and serves the program
# through fastcgi-mono-server4 behind nginx on 127.0.0.1:PORT until stopped (Ctrl-C).
# nginx also answers on BOOKING_PORT, where Resources.Public.apiurl points: the travel-booking stand-in.
# Settings (environment): PORT (8080), FCGI_PORT (PORT+1), BOOKING_PORT (5081),
#   DATA (folder of the database files, default src/App_Data), RUN (folder for nginx's files), SKIP_BUILD=1.
set -euo pipefail
top=$(cd "$(dirname "$0")" && pwd)
web=$top/src
PORT=${PORT:-8080}
FCGI_PORT=${FCGI_PORT:-$((PORT + 1))}
BOOKING_PORT=${BOOKING_PORT:-5081}
DATA=$(mkdir -p "${DATA:-$web/App_Data}" && cd "${DATA:-$web/App_Data}" && pwd)
RUN=${RUN:-/tmp/alvofen-$PORT}
mkdir -p "$RUN/tmp"

if [ "${SKIP_BUILD:-0}" != 1 ]; then
  mkdir -p "$web/obj"
  flock "$web/obj/build.lock" dotnet build "$web/AlvoFen.csproj" -nologo -v q -clp:ErrorsOnly >&2
fi
for db in db log negahdasht; do
  [ -f "$DATA/$db.db" ] || sqlite3 "$DATA/$db.db" < "$web/App_Data/$db.sql"
done

cat > "$RUN/nginx.conf" <<CONF
daemon off;
pid $RUN/nginx.pid;
error_log $RUN/error.log;
events {}
http {
  access_log off;
  client_body_temp_path $RUN/body;
  fastcgi_temp_path $RUN/fastcgi;
  proxy_temp_path $RUN/proxy;
  uwsgi_temp_path $RUN/uwsgi;
  scgi_temp_path $RUN/scgi;
  server {
    listen 127.0.0.1:$PORT;
    listen 127.0.0.1:$BOOKING_PORT;
    root $web;
    location / {
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
      include /etc/nginx/fastcgi_params;
      fastcgi_read_timeout 120s;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
CONF

TMPDIR=$RUN/tmp ALVOFEN_DATA=$DATA fastcgi-mono-server4 /applications=/:"$web"/ /socket=tcp:127.0.0.1:"$FCGI_PORT" > "$RUN/fastcgi.log" 2>&1 &
fcgi=$!
nginx -c "$RUN/nginx.conf" &
web_server=$!
trap 'kill $web_server $fcgi 2>/dev/null; wait' EXIT INT TERM
echo "AlvoFen: http://127.0.0.1:$PORT/  (sign in as admin / admin; data in $DATA)"
wait -n $web_server $fcgi
