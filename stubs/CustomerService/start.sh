#!/usr/bin/env bash
# Starts the stand-in of the maker's Customer Service and licence server (stubs/CustomerService) on loopback, in the
# background, and prints the variables that point the programs and the tests at it:
#
#     eval "$(bash stubs/CustomerService/start.sh)"
#
# Set them on runs of the programs and on `dotnet test --no-build` only, never on restore or build: NuGet would be
# sent to the stand-in. The first argument names the stand-in's folder (its certificate authority in ca/, port, pid,
# log and the logged events in events.jsonl), else a new temporary folder is made; CUSTOMER_SERVICE_PORT gives the
# port, else a free one is taken. Stop it with: kill "$(cat FOLDER/pid)".
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
folder="${1:-$(mktemp -d -t customer-service-XXXXXX)}"
mkdir -p "$folder"
folder="$(cd "$folder" && pwd)"

env -u https_proxy -u HTTPS_PROXY -u http_proxy -u HTTP_PROXY -u all_proxy -u ALL_PROXY \
    dotnet build "$here/CustomerService.csproj" -c Release -nologo -v q >&2

rm -f "$folder/port"
nohup dotnet "$here/bin/Release/net10.0/CustomerService.dll" --Folder="$folder" --Port="${CUSTOMER_SERVICE_PORT:-0}" \
    >"$folder/standin.log" 2>&1 </dev/null &
pid=$!
echo "$pid" >"$folder/pid"

for _ in $(seq 1 600); do
    [ -f "$folder/port" ] && break
    kill -0 "$pid" 2>/dev/null || { cat "$folder/standin.log" >&2; echo "the Customer Service stand-in did not start" >&2; exit 1; }
    sleep 0.1
done
[ -f "$folder/port" ] || { echo "the Customer Service stand-in did not start in time" >&2; exit 1; }

echo "export https_proxy=http://127.0.0.1:$(cat "$folder/port") no_proxy=localhost,127.0.0.1,::1 SSL_CERT_DIR=/etc/ssl/certs:$folder/ca"
