#!/usr/bin/env bash
# Starts the restaurant server replacement and the app on the phone stand-in together; commands are read from
# the keyboard or a piped file (see README.md). The server stops when the app does.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build stubs/Phone/Phone.csproj -v q -nologo >&2
dotnet build stubs/Server/Server.csproj -v q -nologo >&2
port=${RALNELIO_PORT:-5080}
dotnet stubs/Server/bin/Debug/net10.0/RalneLio.Server.dll --urls "http://127.0.0.1:$port" >&2 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
for _ in $(seq 50); do (echo >/dev/tcp/127.0.0.1/$port) 2>/dev/null && break; sleep 0.2; done
RALNELIO_APIURL="http://127.0.0.1:$port/api/" dotnet stubs/Phone/bin/Debug/net10.0/RalneLio.Phone.dll
