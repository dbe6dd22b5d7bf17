#!/usr/bin/env bash
# Starts the stand-in game server and the host together. The host reads the player's commands
# (README.md lists them); a line that starts with "server " goes to the server's console
# instead (credits CUSTOMERID AMOUNT, push CUSTOMERID ACTION JSON). Saved data (PlayerPrefs) is kept
# in PLAYERPREFS_FILE when it is set.
set -e
cd "$(dirname "$0")"
dotnet build Game.sln -nologo -v q > /dev/null
export GAME_SERVER_PORT="${GAME_SERVER_PORT:-8580}"
export GAME_SERVER_URL="http://127.0.0.1:$GAME_SERVER_PORT/"

exec 3> >(exec dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll)
server=$!
until (exec 5<> "/dev/tcp/127.0.0.1/$GAME_SERVER_PORT") 2> /dev/null; do
    kill -0 "$server" 2> /dev/null || exit 1
    sleep 0.2
done
exec 4> >(exec dotnet host/bin/Debug/net10.0/Host.dll "$@")
host=$!

while IFS= read -r line; do
    kill -0 "$host" 2> /dev/null || break
    case "$line" in
        "server "*) echo "${line#server }" >&3 ;;
        *) echo "$line" >&4 ;;
    esac
    [ "$line" = quit ] && break
done
exec 4>&-
wait "$host" 2> /dev/null || true
echo quit >&3
exec 3>&-
wait "$server" 2> /dev/null || true
