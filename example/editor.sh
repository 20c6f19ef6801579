#!/usr/bin/env bash
# Starts the level-server stand-in on 127.0.0.1, then the level editor, which reaches it through
# http_proxy; the editor reads its input commands from standard input. LEVELS_FILE is the server's
# levels file (made from src/Resources/levels.bytes where missing), LEVEL_SERVER_PORT its port.
set -euo pipefail
cd "$(dirname "$0")/.."
port=${LEVEL_SERVER_PORT:-5080}
file=${LEVELS_FILE:-${TMPDIR:-/tmp}/levels.json}
[ -f "$file" ] || cp src/Resources/levels.bytes "$file"
dotnet build -v q stubs/LevelServer >/dev/null
dotnet build -v q example >/dev/null
dotnet stubs/LevelServer/bin/Debug/net10.0/LevelServer.dll --file "$file" --urls "http://127.0.0.1:$port" >/dev/null &
server=$!
trap 'kill $server' EXIT
until (echo > "/dev/tcp/127.0.0.1/$port") 2>/dev/null; do sleep 0.2; done
http_proxy="http://127.0.0.1:$port" no_proxy= dotnet example/bin/Debug/net10.0/Example.dll editor "$@"
