#!/bin/bash
# Starts the app on the stand-in phone, with the stand-in server behind it on 127.0.0.1, and
# stops the server when the phone quits. Settings: SERVER_PORT (default 5080), and the phone's
# PHONE_DATA, PHONE_OFFLINE, PHONE_FIX (see README.md).
set -e
cd "$(dirname "$0")"
dotnet build stubs/Phone -nologo -v q -clp:NoSummary >&2
dotnet build stubs/Server -nologo -v q -clp:NoSummary >&2
port=${SERVER_PORT:-5080}
dotnet stubs/Server/bin/Debug/net10.0/Server.dll --urls "http://127.0.0.1:$port" >&2 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
until (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; do sleep 0.2; done
CHECKIN_SERVER="http://127.0.0.1:$port" dotnet stubs/Phone/bin/Debug/net10.0/Phone.dll
