#!/bin/sh
# Serves a built web root on 127.0.0.1: fastcgi-mono-server4 behind nginx, in the foreground; both stop together.
# Usage: host/start.sh WEBROOT PORT
ROOT=$(cd "$1" && pwd); PORT=${2:-8080}
RUN=$(mktemp -d /tmp/toxic-host.XXXXXX)
sed -e "s|@PORT@|$PORT|g" -e "s|@ROOT@|$ROOT|g" -e "s|@RUN@|$RUN|g" "$(dirname "$0")/nginx.conf" > "$RUN/nginx.conf"
fastcgi-mono-server4 /applications=/:"$ROOT" /socket=unix /filename="$RUN/fcgi.sock" /printlog=false > "$RUN/mono.log" 2>&1 &
MONO=$!
nginx -c "$RUN/nginx.conf" -p "$RUN" &
NGINX=$!
trap 'kill $MONO $NGINX 2>/dev/null; wait; rm -rf "$RUN"' EXIT INT TERM
echo "Toxic: http://127.0.0.1:$PORT/ (host files in $RUN)"
wait $NGINX
