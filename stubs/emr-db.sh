#!/usr/bin/env bash
# Starts the stand-in for the practice's EMR database: PostgreSQL on 127.0.0.1:5433, database emr,
# login emr (password emr-stand-in), schema emr-schema.sql, in a new folder under /tmp (or EMR_DB_DIR).
# A server already answering on that port is left as it is.
set -euo pipefail
schema="$(cd "$(dirname "$0")" && pwd)/emr-schema.sql"
port=5433

as_db() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }
find_bin() { command -v "$1" || ls /usr/lib/postgresql/*/bin/"$1" 2>/dev/null | tail -n 1; }

if [ -z "$(find_bin initdb)" ]; then
    apt-get update -q && apt-get install -y -q postgresql
fi
if "$(find_bin pg_isready)" -q -h 127.0.0.1 -p $port; then
    exit 0
fi
dir="${EMR_DB_DIR:-$(mktemp -d /tmp/galrano-emr-db.XXXXXX)}"
mkdir -p "$dir"
[ "$(id -u)" = 0 ] && chown postgres "$dir" && chmod 700 "$dir"
cd "$dir"
fresh=0
if [ ! -s "$dir/PG_VERSION" ]; then
    as_db "$(find_bin initdb)" -D "$dir" -U postgres --auth-local=trust --auth-host=scram-sha-256 >/dev/null
    fresh=1
fi
as_db "$(find_bin pg_ctl)" start -w -D "$dir" -l "$dir/server.log" -o "-p $port -c listen_addresses=127.0.0.1 -k $dir" >/dev/null
if [ $fresh = 1 ]; then
    as_db psql -q -h "$dir" -p $port -U postgres -c "CREATE ROLE emr LOGIN PASSWORD 'emr-stand-in'" -c "CREATE DATABASE emr OWNER emr"
    as_db psql -q -v ON_ERROR_STOP=1 -h "$dir" -p $port -U emr -d emr -f - < "$schema"
fi
echo "EMR stand-in database up on 127.0.0.1:$port"
