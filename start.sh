#!/usr/bin/env bash
# Builds the site and starts it on http://127.0.0.1:8080/ (nginx + fastcgi-mono-server4),
# together with the stand-ins of stubs/; runs until stopped (Ctrl+C or SIGTERM).
# Everything the servers write (their logs and the pages' log files) lands in run/.
set -e
cd "$(dirname "$0")"
ROOT=$PWD RUN=$PWD/run
mkdir -p "$RUN"
xbuild /nologo /v:quiet src/ElsaRa.csproj >"$RUN/build.log" || { cat "$RUN/build.log"; exit 1; }
mcs -out:"$RUN/SqlServer.exe" stubs/sqlserver/SqlServer.cs >"$RUN/build-sqlserver.log" || { cat "$RUN/build-sqlserver.log"; exit 1; }
trap 'exit' INT TERM
trap 'kill $(jobs -p) 2>/dev/null' EXIT
cd "$RUN"
fastcgi-mono-server4 --applications=/:"$ROOT/src" --socket=tcp:127.0.0.1:9000 >site.log 2>&1 &
fastcgi-mono-server4 --applications=/:"$ROOT/stubs/registration" --socket=tcp:127.0.0.1:9001 >registration.log 2>&1 &
mono SqlServer.exe "$ROOT/src/App_Data/Links.sql" >sqlserver.log 2>&1 &
cat >nginx.conf <<CONF
daemon off;
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events {}
http {
    access_log off;
    client_body_temp_path $RUN/tmp;
    server {
        listen 127.0.0.1:8080;
        location / { fastcgi_pass 127.0.0.1:9000; include fastcgi.conf; }
    }
    server {
        listen 127.0.0.1:8081;
        location / { fastcgi_pass 127.0.0.1:9001; include fastcgi.conf; }
    }
}
CONF
cat >fastcgi.conf <<CONF
include /etc/nginx/fastcgi_params;
fastcgi_param PATH_INFO "";
fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
CONF
nginx -p "$RUN" -c "$RUN/nginx.conf" &
wait
