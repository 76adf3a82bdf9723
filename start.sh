#!/usr/bin/env bash
# Starts the stand-in TMDB/OMDb server on this machine, then the app's console host pointed at it.
set -euo pipefail
cd "$(dirname "$0")"
port=${PORT:-5055}
url="http://127.0.0.1:$port"
dotnet build Movieverse.sln -v q -nologo > /dev/null
dotnet run --no-build --project stubs/TmdbServer -- "$url" > /dev/null &
server=$!
trap 'kill $server' EXIT
until (exec 3<> "/dev/tcp/127.0.0.1/$port") 2> /dev/null; do sleep 0.2; done
TMDB_API_URL="$url/" OMDB_API_URL="$url/" dotnet run --no-build --project examples/Movieverse.Host
