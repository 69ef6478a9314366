#!/usr/bin/env bash
# ./run.sh: serves the site on http://127.0.0.1:8080/ until stopped.
# ./run.sh test: serves a copy with a fresh database on other ports and runs the tests against it.
set -e
cd "$(dirname "$0")"
PKGS="mono-devel mono-fastcgi-server4 libmono-microsoft-web-infrastructure1.0-cil nginx-light sqlite3"
dpkg -s $PKGS >/dev/null 2>&1 || { apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y $PKGS; }
dotnet build src -v q -nologo
RUN=$(mktemp -d) SITE=$PWD/src PORT=8080 FCGI=9000
if [ "$1" = test ]; then
    SITE=$RUN/src PORT=8180 FCGI=9180
    cp -r src "$SITE" && rm -f "$SITE"/App_Data/*.db
fi
DB=$SITE/App_Data/brirelio.db
[ -f "$DB" ] || sqlite3 "$DB" < src/App_Data/schema.sql
sed "s|FCGI|$FCGI|; s|PORT|$PORT|; s|SITE|$SITE|" nginx.conf > "$RUN/nginx.conf"
fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:$FCGI & PIDS=$!
nginx -p "$RUN" -c "$RUN/nginx.conf" -e "$RUN/error.log" & PIDS="$PIDS $!"
trap 'kill $PIDS; rm -rf "$RUN"' EXIT
if [ "$1" != test ]; then echo "Serving http://127.0.0.1:$PORT/"; wait; exit; fi
for i in $(seq 120); do curl -sfL -o /dev/null http://127.0.0.1:$PORT/ && break; sleep 1; done
BRIRELIO_URL=http://127.0.0.1:$PORT/ BRIRELIO_DB=$DB dotnet test tests
