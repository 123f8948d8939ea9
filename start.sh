#!/usr/bin/env bash
# jukebox サイトを fastcgi-mono-server4（nginx の後ろ）でフォアグラウンド起動する。Ctrl-C か TERM で両方止まる。
# 使い方: ./start.sh [サイトのフォルダ（既定: src）] [ポート（既定: 8080）]
set -eu
cd "$(dirname "$0")"
[ -f src/bin/jukebox.dll ] || dotnet build src
site=$(cd "${1:-src}" && pwd)
port=${2:-8080}
run=$(mktemp -d)
sed -e "s|@RUN@|$run|g" -e "s|@PORT@|$port|g" -e "s|@SITE@|$site|g" -e "s|@FCGI@|$((port + 1))|g" nginx.conf > "$run/nginx.conf"
trap 'kill $(jobs -p) 2>/dev/null; wait; rm -rf "$run"' EXIT
trap 'exit 0' INT TERM
# playListFactory はフォルダとファイルを \ でつなぐので MONO_IOMAP=all が要る
MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:$((port + 1)) &
nginx -p "$run" -e "$run/error.log" -c "$run/nginx.conf" &
echo "jukebox: http://127.0.0.1:$port/"
wait -n
