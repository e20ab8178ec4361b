#!/usr/bin/env bash
# Starts the upload-service stand-in (stubs/UploadService) on StaticConfig's Localhost address.
cd "$(dirname "$0")/../.."
mono stubs/UploadService/bin/Release/net48/UploadService.exe >/tmp/upload-service.log 2>&1 &
pid=$!
for i in $(seq 1 50); do grep -q listening /tmp/upload-service.log 2>/dev/null && break; sleep 0.2; done
echo $pid
