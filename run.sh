#!/usr/bin/env bash
# Starts Cherry on this machine with its stand-ins (README): builds it if needed, starts the
# stand-in time servers, then runs the program under Mono.
set -e
cd "$(dirname "$0")"
dotnet build Cherry.sln -nologo -v q
. stubs/setup.sh
mono Galbezo.Cherry/bin/Debug/net48/Cherry.exe
