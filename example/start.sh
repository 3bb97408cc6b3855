#!/usr/bin/env bash
# Starts the ad-server stand-in and the game (the example host) pointed at it through http_proxy, both built
# first (so no restore goes through the proxy); stops both at the end. Usage: bash example/start.sh [seconds]
set -eu
cd "$(dirname "$0")/.."
dotnet build stubs/AdServer/AdServer.csproj -nologo -v q >/dev/null
dotnet build example -nologo -v q >/dev/null
port=${AD_SERVER_PORT:-8642}
mono stubs/AdServer/bin/Debug/net48/AdServer.exe "$port" &
server=$!
trap 'kill $server 2>/dev/null' EXIT
sleep 1
http_proxy=http://127.0.0.1:$port dotnet run --no-build --project example -- "${1:-20}"
