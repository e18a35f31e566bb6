#!/bin/sh
# Starts the server stand-in (stubs/Server) for an account and the program (start/) pointed at it by
# its settings, logging in with that account (or with a third argument as the password, to see a
# refusal). Ctrl+C quits the program (in the lobby it asks to log out first: type ok or cancel);
# the server stops with it.
#   start/run.sh [account [password [login-password]]]
set -e
cd "$(dirname "$0")/.."
ACCOUNT=${1:-tester}
PASSWORD=${2:-secret}
LOGIN_PASSWORD=${3:-$PASSWORD}
dotnet build stubs/Server/Server.csproj -v:q -nologo
dotnet build start/start.csproj -v:q -nologo
SERVER=$(dotnet msbuild stubs/Server/Server.csproj -getProperty:TargetPath)
START=$(dotnet msbuild start/start.csproj -getProperty:TargetPath)
dotnet "$SERVER" "$ACCOUNT" "$PASSWORD" --http 8080 --tcp 9580 &
SERVER_PID=$!
trap 'kill $SERVER_PID 2>/dev/null' EXIT INT TERM
sleep 1
dotnet "$START" --pref TheServerList=127.0.0.1:9580 \
  --pref DownloadBaseURL=http://127.0.0.1:8080/,http://127.0.0.1:8081/ \
  --pref ErrorReportURL=http://127.0.0.1:8080/ErrorReport \
  --pref BulletinURL=http://127.0.0.1:8080/ \
  --pref PhotoURL=http://127.0.0.1:8080/ \
  --pref MediaURL=http://127.0.0.1:8080/ \
  --login "$ACCOUNT" "$LOGIN_PASSWORD"
