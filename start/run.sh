#!/usr/bin/env bash
# Starts the game-server stand-in on 127.0.0.1 (HTTP 18080, TCP 18081), then the program; the server
# stops when the program ends. Arguments go to the program (a number of frames to run).
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build stubs/GameServer/GameServer.csproj -v q -nologo
dotnet build start/Start.csproj -v q -nologo
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll --quiet < /dev/null &
server=$!
trap 'kill $server 2>/dev/null' EXIT
sleep 1
cd start/bin/Debug/net10.0 && dotnet Start.dll "$@"
