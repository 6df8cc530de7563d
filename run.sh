#!/bin/sh
# Builds the web application when needed and serves it on http://127.0.0.1:8080/ (Ctrl-C stops it).
cd "$(dirname "$0")"
dotnet build src/ToxicWeb/ToxicWeb.csproj -nologo -v q || exit 1
exec host/start.sh src/ToxicWeb "${PORT:-8080}"
