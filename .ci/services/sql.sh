#!/usr/bin/env bash
# The SQL web service's stand-in (stubs/SqlService) and the PostgreSQL server it runs the SQL on.
# Installs PostgreSQL if missing, starts a throw-away cluster on 127.0.0.1:58191 (trust, user postgres)
# with the catalog "talsato", then the stand-in on http://127.0.0.1:58190/.
# Last stdout line: "<postgres pid> <stand-in pid>". Needs the solution built (Release).
set -eu
cd "$(dirname "$0")/../.."
PGPORT=${SQL_PG_PORT:-58191}
if ! ls /usr/lib/postgresql/*/bin/initdb >/dev/null 2>&1; then
  export DEBIAN_FRONTEND=noninteractive
  apt-get update -qq && apt-get install -y -qq postgresql >/dev/null 2>&1
fi
bin=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -1)
data=${SQL_PG_DATA:-/tmp/sqlstub-pg}
# PostgreSQL takes only a locale the OS has (es_CL, the programs' LANG, is not installed).
as_pg() { (cd "$data" && export LANG=C.UTF-8 && if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi); }
# a fresh cluster each start: stop one this script left behind, then wipe it
[ -d "$data/db" ] && as_pg "$bin/pg_ctl" -D "$data/db" -m fast stop >/dev/null 2>&1 || true
rm -rf "$data" && mkdir -p "$data"
if [ "$(id -u)" = 0 ]; then chown postgres "$data"; fi
as_pg "$bin/initdb" -D "$data/db" -A trust -U postgres >/dev/null
as_pg "$bin/pg_ctl" -D "$data/db" -l "$data/log" -w -o "-p $PGPORT -k $data -c listen_addresses=127.0.0.1" start >/dev/null
as_pg "$bin/createdb" -h 127.0.0.1 -p "$PGPORT" -U postgres talsato
pgpid=$(head -1 "$data/db/postmaster.pid")
mono stubs/SqlService/bin/Release/net48/SqlService.exe http://127.0.0.1:58190/ \
  "Host=127.0.0.1;Port=$PGPORT;Username=postgres;Database=postgres" >"$data/stub.log" 2>&1 &
stubpid=$!
for i in $(seq 50); do
  grep -q listening "$data/stub.log" 2>/dev/null && break
  sleep 0.2
done
echo "$pgpid $stubpid"
