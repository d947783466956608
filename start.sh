#!/usr/bin/env bash
# Starts the game server stand-in on 127.0.0.1, points the game at it, and runs the player on this terminal.
set -euo pipefail
cd "$(dirname "$0")"
port=${GAME_SERVER_PORT:-9102}
dotnet build Game.slnx -nologo -v q -clp:ErrorsOnly >&2
# the server serves until its standard input closes: keep it open while the player runs
exec 3< <(tail -f /dev/null)
keep=$!
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$port" >/dev/null 2>&1 <&3 &
server=$!
trap 'kill $server $keep 2>/dev/null || true' EXIT
for _ in $(seq 50); do
  (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null && break
  sleep 0.1
done
export GAME_SERVER_URL="http://127.0.0.1:$port/"
dotnet player/bin/Debug/net10.0/GamePlayer.dll
