#!/usr/bin/env bash
# The one start command: ./start.sh [DATA_DIR]
# Builds and starts the ad-config server stand-in (stubs/AdConfigServer) in the background on 127.0.0.1:8765,
# then runs the host (example/) with http_proxy pointing at it, so the game's fixed ad-config URL reaches it.
# Arguments go on to the host, stdin goes to the host; the server is stopped when the host ends.
set -u
here=$(dirname "$0")   # no cd: a relative DATA_DIR stays relative to where it was typed
port=8765
out=$here/stubs/AdConfigServer/bin/start
log=$(mktemp)

# build both first, without the proxy setting (a restore must not go through the stand-in)
dotnet build "$here/stubs/AdConfigServer" -o "$out" -v q --nologo >/dev/null || { echo "start.sh: server build failed" >&2; exit 1; }
dotnet build "$here/example" -v q --nologo >/dev/null || { echo "start.sh: host build failed" >&2; exit 1; }

dotnet "$out/AdConfigServer.dll" "$port" >"$log" 2>&1 &
server=$!
trap 'kill "$server" 2>/dev/null; rm -f "$log"' EXIT

# wait (at most 10 s) until this server listens (it says so) and its port answers
for _ in $(seq 100); do
	grep -q "server on" "$log" && (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break
	kill -0 "$server" 2>/dev/null || break
	sleep 0.1
done
if ! kill -0 "$server" 2>/dev/null || ! grep -q "server on" "$log"; then
	echo "start.sh: the ad-config server did not start:" >&2
	cat "$log" >&2
	exit 1
fi

http_proxy="http://127.0.0.1:$port" dotnet run --project "$here/example" --no-build -- "$@"
