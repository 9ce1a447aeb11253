#!/usr/bin/env bash
# The Net.Net login site on this machine.
#   bash netnet.sh test    install what is missing, build, start the database and the site, run the tests, stop
#   bash netnet.sh start   the same up to a running site, for use; prints its address
#   bash netnet.sh stop    stops the site
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$(pwd)
WEB=$ROOT/src/dev_existingapp_migration/ValidationToken
RUN=$ROOT/.run
PORT=${NETNET_PORT:-8085}
FCGI_PORT=${NETNET_FCGI_PORT:-9085}

install_missing() {
    local missing=""
    for package in mono-complete mono-fastcgi-server4 nginx-light postgresql; do
        dpkg -s "$package" >/dev/null 2>&1 || missing="$missing $package"
    done
    command -v node >/dev/null || missing="$missing nodejs"
    if [ -n "$missing" ]; then
        apt-get update -q
        DEBIAN_FRONTEND=noninteractive apt-get install -y -q $missing
    fi
}

build() {
    dotnet build "$ROOT/src/dev_existingapp_migration/NetNet" -nologo -v q
}

start_database() {
    pg_ctlcluster 15 main start 2>/dev/null || pg_ctlcluster 15 main status >/dev/null
    su postgres -c "psql -tAc \"SELECT 1 FROM pg_roles WHERE rolname = 'netnet'\"" | grep -q 1 \
        || su postgres -c "psql -qc \"CREATE ROLE netnet LOGIN PASSWORD 'netnet'\""
    su postgres -c "psql -tAc \"SELECT 1 FROM pg_database WHERE datname = 'webadmin'\"" | grep -q 1 \
        || su postgres -c "createdb -O netnet webadmin"
    PGPASSWORD=netnet PGOPTIONS="-c client_min_messages=warning" psql -h 127.0.0.1 -U netnet -d webadmin -q -v ON_ERROR_STOP=1 -f "$WEB/App_Data/WebAdmin.sql" >/dev/null
}

start_site() {
    stop_site
    mkdir -p "$RUN"
    cat > "$RUN/nginx.conf" <<CONF
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events {}
http {
    access_log off;
    client_body_temp_path $RUN/body;
    fastcgi_temp_path $RUN/fastcgi;
    proxy_temp_path $RUN/proxy;
    uwsgi_temp_path $RUN/uwsgi;
    scgi_temp_path $RUN/scgi;
    include /etc/nginx/mime.types;
    server {
        listen 127.0.0.1:$PORT;
        root $WEB;
        location / {
            index Login/LoginDefault.aspx;
            fastcgi_pass 127.0.0.1:$FCGI_PORT;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF
    setsid fastcgi-mono-server4 /applications=/:"$WEB" /socket=tcp:127.0.0.1:$FCGI_PORT > "$RUN/fastcgi.log" 2>&1 < /dev/null &
    echo $! > "$RUN/fastcgi.pid"
    nginx -c "$RUN/nginx.conf"
    for i in $(seq 1 120); do
        if curl -sf -o /dev/null "http://127.0.0.1:$PORT/Login/LoginDefault.aspx"; then
            return 0
        fi
        sleep 1
    done
    echo "the site did not answer; see $RUN/fastcgi.log" >&2
    return 1
}

stop_site() {
    if [ -f "$RUN/nginx.pid" ]; then nginx -c "$RUN/nginx.conf" -s quit 2>/dev/null || true; rm -f "$RUN/nginx.pid"; fi
    if [ -f "$RUN/fastcgi.pid" ]; then kill -- -"$(cat "$RUN/fastcgi.pid")" 2>/dev/null || true; rm -f "$RUN/fastcgi.pid"; fi
}

case "${1:-}" in
    test)
        install_missing; build; start_database; start_site
        trap stop_site EXIT
        NETNET_URL="http://127.0.0.1:$PORT" dotnet test "$ROOT/tests/NetNet.Tests" -nologo
        ;;
    start)
        install_missing; build; start_database; start_site
        echo "Net.Net login: http://127.0.0.1:$PORT/Login/LoginDefault.aspx"
        ;;
    stop)
        stop_site
        ;;
    *)
        echo "usage: bash netnet.sh test|start|stop" >&2
        exit 2
        ;;
esac
