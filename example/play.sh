#!/usr/bin/env bash
# Starts the stand-in game server on a loopback port, then the host example, which reads its
# commands from standard input. The game's process alone gets http_proxy and https_proxy pointing at
# the server, and trusts its certificate (SSL_CERT_FILE).
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build example/Host.csproj -nologo -v q -clp:ErrorsOnly >&2
dotnet build stubs/GameServer/GameServer.csproj -nologo -v q -clp:ErrorsOnly >&2
port=${GAME_SERVER_PORT:-18080}
tls_port=${GAME_SERVER_TLS_PORT:-18443}
cert=$(mktemp)
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll --port "$port" --tlsPort "$tls_port" --certFile "$cert" "$@" > /dev/null &
server=$!
trap 'kill $server 2>/dev/null; rm -f "$cert"' EXIT
for _ in $(seq 50); do
	(exec 3<>"/dev/tcp/127.0.0.1/$tls_port") 2>/dev/null && break
	sleep 0.2
done
http_proxy="http://127.0.0.1:$port" https_proxy="http://127.0.0.1:$tls_port" SSL_CERT_FILE="$cert" \
	dotnet example/bin/Debug/net10.0/Host.dll
