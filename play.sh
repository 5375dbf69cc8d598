#!/usr/bin/env bash
# The start: builds, starts the game server stand-in on 127.0.0.1, runs the player against it
# (./play.sh SCENE [STEP ...]), then stops the server.
set -euo pipefail
cd "$(dirname "$0")"
port=${GAME_PORT:-5080}
dotnet build Game.sln --nologo -v q >/dev/null
dotnet run --project stubs/GameServer --no-build -- --urls "http://127.0.0.1:$port" >/dev/null &
server=$!
trap 'kill $server 2>/dev/null' EXIT
until (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; do sleep 0.2; done
dotnet run --project player --no-build -- --server "http://127.0.0.1:$port/" "$@"
