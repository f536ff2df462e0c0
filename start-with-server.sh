#!/usr/bin/env bash
# Starts the game server stand-in on 127.0.0.1, then the game (commands on standard input) with the
# proxy setting pointed at it; the setting is given to the game's process only.
set -euo pipefail
cd "$(dirname "$0")"
PORT="${PORT:-5077}"
dotnet build Game.slnx -nologo -v q >&2
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll --urls "http://127.0.0.1:$PORT" --Logging:LogLevel:Default=Warning >&2 &
SERVER=$!
trap 'kill $SERVER' EXIT
for i in $(seq 100); do
    (echo > "/dev/tcp/127.0.0.1/$PORT") 2>/dev/null && break
    sleep 0.1
done
http_proxy="http://127.0.0.1:$PORT" dotnet stubs/Player/bin/Debug/net10.0/Player.dll
