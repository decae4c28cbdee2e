#!/usr/bin/env bash
# SelriTor DrivingSchool: build, start, stop and test the site on this machine.
#   ./run.sh start   build when needed, start the stand-in database (stubs/TdsServer), fastcgi-mono-server4 and nginx
#   ./run.sh stop    stop all three
#   ./run.sh test    build, start everything on a fresh database, run the tests, stop
set -e
ROOT=$(cd "$(dirname "$0")" && pwd)
WEBROOT=$ROOT/SelriTor.DrivingSchool.WebClient
SCHEMA=$ROOT/SQL/DrivingSchool.sql
TDS=$ROOT/stubs/TdsServer/bin/Release/net10.0/TdsServer.dll
DATA=${DATA:-$ROOT/data}
RUN=$ROOT/data/run
WEB_PORT=8080 FCGI_PORT=9000 DB_PORT=14330   # DB_PORT is also in web.config and tests/App.config

build() {
  dotnet build "$ROOT/SelriTor.DrivingSchool.slnx" -c Release -v q -nologo
}

wait_port() {
  for _ in $(seq 1 120); do (echo > /dev/tcp/127.0.0.1/$1) 2>/dev/null && return 0; sleep 0.5; done
  echo "port $1 did not open" >&2; return 1
}

start() {
  build
  mkdir -p "$DATA" "$RUN/tmp"
  nohup dotnet "$TDS" --port $DB_PORT --db "$DATA/drivingschool.db" --schema "$SCHEMA" > "$RUN/tds.log" 2>&1 &
  echo $! > "$RUN/tds.pid"
  wait_port $DB_PORT
  nohup fastcgi-mono-server4 /applications=/:"$WEBROOT"/ /socket=tcp:127.0.0.1:$FCGI_PORT > "$RUN/fastcgi.log" 2>&1 &
  echo $! > "$RUN/fastcgi.pid"
  sed -e "s#@RUN@#$RUN#g; s#@ROOT@#$ROOT#g; s#@WEBROOT@#$WEBROOT#g; s#@WEB_PORT@#$WEB_PORT#g; s#@FCGI_PORT@#$FCGI_PORT#g" \
    "$ROOT/nginx.conf.in" > "$RUN/nginx.conf"
  nginx -c "$RUN/nginx.conf" -p "$RUN"
  wait_port $FCGI_PORT
  curl -s -o /dev/null --max-time 300 "http://127.0.0.1:$WEB_PORT/dslogin.aspx" || true
  echo "SelriTor DrivingSchool: http://127.0.0.1:$WEB_PORT/  (login admin / admin)  stop with: ./run.sh stop"
}

stop() {
  [ -f "$RUN/nginx.pid" ] && nginx -c "$RUN/nginx.conf" -p "$RUN" -s quit 2>/dev/null || true
  for p in fastcgi tds; do
    [ -f "$RUN/$p.pid" ] && kill "$(cat "$RUN/$p.pid")" 2>/dev/null || true
    rm -f "$RUN/$p.pid"
  done
  sleep 1
}

case "$1" in
  start) start ;;
  stop) stop ;;
  test)
    stop
    DATA=$(mktemp -d)
    start
    set +e
    dotnet test "$ROOT/tests/SelriTor.DrivingSchool.Tests/SelriTor.DrivingSchool.Tests.csproj" -c Release --no-build | tee "$RUN/test.log"
    rc=${PIPESTATUS[0]}
    sed -nE 's/.*Failed: +([0-9]+), Passed: +([0-9]+).*/\2 passed, \1 failed/p' "$RUN/test.log"
    stop
    rm -rf "$DATA"
    exit $rc ;;
  *) echo "usage: $0 start|stop|test"; exit 2 ;;
esac
