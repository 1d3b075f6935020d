#!/usr/bin/env bash
# Starts the program: builds what is missing or out of date, starts the stand-in server stubs/DmsWebApi on
# 127.0.0.1:18080 (data folder .run/data) unless a server already answers there, then runs the program under Mono
# (under xvfb-run when there is no display). The server started here is stopped when the program exits.
set -euo pipefail
cd "$(dirname "$0")"

port=18080
context=dms
url="http://127.0.0.1:$port/$context/api/API_COMMON_03"
exe=src/bin/Debug/net48/DrawingManagementParking.exe
server=stubs/DmsWebApi/bin/Debug/net10.0/DmsWebApi.dll

# build when the program or the server is missing or older than a source file
stale() { # $1: built file, $2...: source folders
  local out=$1; shift
  [ ! -f "$out" ] || [ -n "$(find "$@" \( -name '*.cs' -o -name '*.csproj' -o -name '*.config' -o -name '*.resx' -o -name '*.json' \) \
    -not -path '*/bin/*' -not -path '*/obj/*' -newer "$out" -print -quit)" ]
}
if stale "$exe" src stubs || stale "$server" stubs/DmsWebApi; then
  dotnet build DrawingManagementParking.slnx
fi

answers() {
  curl -s -o /dev/null -m 2 -w '%{http_code}' -X POST -H 'Content-Type: application/json; charset=utf-8' \
    -d '{"PgId":"start.sh","ProcId":"","ProcName":"","Language":"JPN","UserId":"","Ticket":"","Params":{}}' "$url" | grep -q '^200$'
}

server_pid=
stop_server() {
  if [ -n "$server_pid" ]; then
    kill "$server_pid" 2>/dev/null || true
    wait "$server_pid" 2>/dev/null || true
  fi
}
trap stop_server EXIT

if answers; then
  echo "start.sh: a server already answers on 127.0.0.1:$port"
else
  mkdir -p .run/data
  dotnet "$server" "$port" .run/data "$context" > .run/server.log 2>&1 &
  server_pid=$!
  for _ in $(seq 1 60); do
    answers && break
    kill -0 "$server_pid" 2>/dev/null || { echo "start.sh: the server stopped, see .run/server.log" >&2; cat .run/server.log >&2; exit 1; }
    sleep 0.5
  done
  answers || { echo "start.sh: the server does not answer on 127.0.0.1:$port, see .run/server.log" >&2; exit 1; }
  echo "start.sh: server started on 127.0.0.1:$port (data: .run/data, log: .run/server.log)"
fi

# Mono's file dialogs start in the desktop folder and refuse every name while it is missing
mkdir -p "$HOME/Desktop"

# the program runs in its own folder: App.config's relative paths (the CAD console) are read from there
cd "$(dirname "$exe")"
if [ -z "${DISPLAY:-}" ]; then
  xvfb-run -a mono "$(basename "$exe")"
else
  mono "$(basename "$exe")"
fi
