#!/usr/bin/env bash
# Builds the player and the game-server stand-in, starts the server on 127.0.0.1 (port from PORT,
# default 0 = a free one), runs the player pointed at it with this script's arguments and stdin,
# and stops the server on exit. SERVER_ADCONFIG, if set, is the ad configuration the server answers.
# Example: printf 'screen\npress Play\nwait 1\nscreen\n' | player/run.sh prefs=/tmp/prefs.txt
set -e
cd "$(dirname "$0")/.."
for project in player/Player.csproj stubs/GameServer/GameServer.csproj; do
	out=$(dotnet build "$project" -nologo -v q 2>&1) || { echo "$out" >&2; exit 1; }
done

log=$(mktemp)
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "${PORT:-0}" ${SERVER_ADCONFIG:+--adconfig "$SERVER_ADCONFIG"} >"$log" 2>&1 &
server=$!
trap 'kill $server 2>/dev/null; rm -f "$log"' EXIT
for i in $(seq 100); do
	grep -q "listening on" "$log" && break
	kill -0 $server 2>/dev/null || { cat "$log" >&2; exit 1; }
	sleep 0.1
done
base=$(grep -o "http://127.0.0.1:[0-9]*" "$log" | head -1)
[ -n "$base" ] || { echo "game server did not start" >&2; exit 1; }

dotnet player/bin/Debug/net10.0/Player.dll "www-base=$base" "adconfig=$base/adconfig" "$@"
