#!/usr/bin/env bash
# Starts the Cosmos DB stand-in (stubs/CosmosDB/cosmosdb-standin.js, node standard library only) on
# 127.0.0.1:8081 for the DocumentDB tests; installs node from apt if missing. Prints its PID last.
set -eu
cd "$(dirname "$0")/../.."
if ! command -v node >/dev/null 2>&1; then
  apt-get update -qq >/dev/null && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq nodejs >/dev/null
fi
port=${COSMOS_PORT:-8081}
node stubs/CosmosDB/cosmosdb-standin.js "$port" >/dev/null 2>&1 &
pid=$!
for i in $(seq 1 50); do
  (exec 3<>/dev/tcp/127.0.0.1/"$port") 2>/dev/null && break
  sleep 0.1
done
echo "$pid"
