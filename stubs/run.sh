#!/usr/bin/env bash
# Start command: builds the installer and the stand-ins, serves the download folder on 127.0.0.1,
# and starts the installer against it in a working folder ($1, default a new temporary folder,
# printed first). The server stops when the installer exits.
set -eu
stubs=$(cd "$(dirname "$0")" && pwd)
work=${1:-$(mktemp -d)}
echo "$work"
mkdir -p "$work"
work=$(cd "$work" && pwd)
port=${DALVIZA_PORT:-8765}

dotnet build "$stubs/../src" -nologo -v q
bash "$stubs/build.sh"
exe_dir="$stubs/../src/bin/Debug/net48"
cp "$stubs/bin/libshell32.so" "$exe_dir/"

# Mono reports the Windows folder as "", so Register looks for the registration tool relative to
# the working folder: File.Exists wants a file literally so named, Process.Start runs the path with
# slashes, here a wrapper that runs the registration stand-in with mono.
touch "$work/Microsoft.NET\\Framework64\\v4.0.30319\\RegAsm.exe"
mkdir -p "$work/Microsoft.NET/Framework64/v4.0.30319"
printf '#!/bin/sh\nexec mono "%s" "$@"\n' "$stubs/bin/RegAsm.exe" > "$work/Microsoft.NET/Framework64/v4.0.30319/RegAsm.exe"
chmod +x "$work/Microsoft.NET/Framework64/v4.0.30319/RegAsm.exe"

python3 "$stubs/server.py" "$port" &
server=$!
trap 'kill $server' EXIT
until (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; do kill -0 $server; sleep 0.2; done

cd "$work"
DALVIZA_DOMAIN="http://127.0.0.1:$port" mono "$exe_dir/dalviZaService.exe"
