#!/usr/bin/env bash
# Installs what is missing, builds, loads the service-log schema into MariaDB, and starts the quote
# engine's stand-in, Mono's ASP.NET host and nginx. Run again, it restarts what it started.
set -euo pipefail
cd "$(dirname "$0")"
app=$PWD/src/GetNBPremium
run=/tmp/getnbpremium
mkdir -p $run

missing=""
for package in mono-devel mono-fastcgi-server4 nginx-light mariadb-server; do
    dpkg -s $package >/dev/null 2>&1 || missing="$missing $package"
done
if [ -n "$missing" ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
fi

for pidfile in $run/*.pid; do
    [ -f "$pidfile" ] || continue
    pid=$(cat "$pidfile")
    kill "$pid" 2>/dev/null || true
    while kill -0 "$pid" 2>/dev/null; do sleep 0.2; done
    rm -f "$pidfile"
done

dotnet build src/GetNBPremium -nologo -v q
mcs -nologo -t:library -out:$app/bin/AspNetCompat.dll -r:System.ServiceModel -r:System.Web -r:System.Configuration stubs/AspNetCompat.cs
mcs -nologo -out:$run/QuoteEngine.exe -r:System.Web.Extensions stubs/QuoteEngine.cs

service mariadb start >/dev/null
mysql -e "CREATE DATABASE IF NOT EXISTS GetNBPremium;
    CREATE USER IF NOT EXISTS 'getnbpremium'@'localhost' IDENTIFIED BY 'getnbpremium';
    GRANT ALL ON GetNBPremium.* TO 'getnbpremium'@'localhost';"
mysql GetNBPremium < $app/App_Data/ServiceLog.sql

cat > $run/nginx.conf <<CONF
daemon off;
error_log $run/nginx.log;
events {}
http {
    access_log off;
    server {
        listen 127.0.0.1:8080;
        root $app;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:9064;
        }
    }
}
CONF

start() {
    name=$1; shift
    setsid "$@" </dev/null >$run/$name.log 2>&1 &
    echo $! >$run/$name.pid
}
start engine mono $run/QuoteEngine.exe
start host fastcgi-mono-server4 /applications=/:$app /socket=tcp:127.0.0.1:9064
start nginx nginx -c $run/nginx.conf

for try in $(seq 120); do
    case $(curl -s -o /dev/null -w '%{http_code}' http://127.0.0.1:8080/Service1.svc/) in
        000|502) sleep 1 ;;
        *) break ;;
    esac
done
echo "Service: http://127.0.0.1:8080/Service1.svc/ (logs in $run)"
