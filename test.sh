#!/usr/bin/env bash
# Builds everything and runs the tests against the stand-ins (README), under Xvfb, as root.
set -e
cd "$(dirname "$0")"
. stubs/setup.sh
# The tests keep their settings and startup tasks apart from the user's.
export XDG_DATA_HOME=$(mktemp -d)
xvfb-run -a dotnet test Cherry.sln "$@"
