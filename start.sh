#!/usr/bin/env bash
# Starts the site: the SQL Server stand-in (stubs/SqlServer), fastcgi-mono-server4 serving src/,
# and nginx in front of it on http://127.0.0.1:8080/. Ctrl-C stops all three.
# DB_FILE (default data/VALMEMEX.db) sets the stand-in's file; it listens on 127.0.0.1:1433,
# where src/Web.config connects.
set -eu
cd "$(dirname "$0")"
DB_FILE=${DB_FILE:-data/VALMEMEX.db}
[ -f src/bin/MiriTra.dll ] && [ -f stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll ] || dotnet build MiriTra.slnx
mkdir -p run "$(dirname "$DB_FILE")"
trap 'kill 0' EXIT
dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll --db "$DB_FILE" --schema database/VALMEMEX.sql &
until (exec 3<>/dev/tcp/127.0.0.1/1433) 2>/dev/null; do sleep 0.2; done
fastcgi-mono-server4 /applications=/:"$PWD/src/" /socket=tcp:127.0.0.1:9000 &
nginx -p "$PWD/" -c deploy/nginx.conf &
echo "site: http://127.0.0.1:8080/"
wait
