#!/usr/bin/env bash
# Starts the SII stand-in (stubs/SiiServer, see its Program.cs) on 127.0.0.1:18180 under Mono;
# builds it first if needed (DTE.slnx builds it). Prints its PID as the last line.
set -eu
cd "$(dirname "$0")/../.."
exe=stubs/SiiServer/bin/Release/net48/SiiServer.exe
[ -f "$exe" ] || dotnet build stubs/SiiServer/SiiServer.csproj -c Release -nologo -v q >/dev/null
mono "$exe" 18180 >/dev/null 2>&1 &
pid=$!
for i in $(seq 1 50); do
  (echo > /dev/tcp/127.0.0.1/18180) 2>/dev/null && break
  sleep 0.2
done
echo $pid
