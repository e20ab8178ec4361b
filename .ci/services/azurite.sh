#!/usr/bin/env bash
# Azure Storage for the tests and for runs by hand: Azurite 3.35.0 (3.36+ needs Node 22), installed
# from npm into .ci/node (gitignored) if missing, started in memory on 127.0.0.1 (blob 10000, queue
# 10001, table 10002). Prints its PID as the last line of stdout; the caller stops it by that PID.
set -eu
cd "$(dirname "$0")/../.."
bin=.ci/node/node_modules/.bin/azurite
[ -x "$bin" ] || npm install --prefix .ci/node azurite@3.35.0 --no-audit --no-fund --loglevel=error >/dev/null
listening() { (exec 3<>/dev/tcp/127.0.0.1/$1) 2>/dev/null; }
# A stopped Azurite may take a moment to let go of its ports; one still running is not ours to use.
for i in $(seq 1 50); do listening 10000 || listening 10001 || listening 10002 || break; sleep 0.1; done
if listening 10000 || listening 10001 || listening 10002; then echo "azurite: 127.0.0.1:10000-10002 already in use (another Azurite?); not starting a second one" >&2; exit 1; fi
"$bin" --inMemoryPersistence --disableTelemetry --silent --blobHost 127.0.0.1 --queueHost 127.0.0.1 --tableHost 127.0.0.1 >/dev/null 2>&1 &
pid=$!
for i in $(seq 1 100); do
  listening 10000 && listening 10001 && listening 10002 && break
  kill -0 $pid 2>/dev/null || { echo "azurite did not start" >&2; exit 1; }
  sleep 0.2
done
echo $pid
