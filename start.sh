#!/bin/bash
# Builds the site, creates its database from src/App_Data/schema.sql and serves it on http://127.0.0.1:8080.
# Stop it with: kill $(cat .run/*.pid)
set -e
cd "$(dirname "$0")"
dotnet build src -nologo -v q
sqlite3 src/App_Data/EventManagementDB.sqlite < src/App_Data/schema.sql
mkdir -p .run/logs
fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:9000 > .run/mono.log 2>&1 & echo $! > .run/mono.pid
nginx -p "$PWD/.run/" -c "$PWD/nginx.conf" -e stderr > .run/nginx.log 2>&1 & echo $! > .run/nginx.pid
for i in {1..180}; do curl -sfo /dev/null http://127.0.0.1:8080/ && break; sleep 1; done
echo "Serving http://127.0.0.1:8080"
