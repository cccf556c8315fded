#!/usr/bin/env bash
# Starts CompanyAccount on this machine: the SQL Server stand-in (stubs/SqlServer) with the schema
# and any .sql files named here, fastcgi-mono-server4 on src/, and nginx in front of it.
# Usage: ./start.sh [data.sql ...]; stop with Ctrl-C.
set -euo pipefail
root=$(cd "$(dirname "$0")" && pwd)
run=$(mktemp -d)
trap 'kill $(jobs -p) 2>/dev/null; rm -rf "$run"' EXIT
trap 'exit 143' INT TERM

dotnet build "$root/stubs/SqlServer" -c Release -v q -nologo >"$run/build.log" || { cat "$run/build.log"; exit 1; }
dotnet "$root/stubs/SqlServer/bin/Release/net10.0/SqlServer.dll" 14330 "$root/src/App_Data/schema.sql" "$@" &
standin=$!

MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$root/src" /socket=tcp:127.0.0.1:9000 >"$run/mono.log" 2>&1 &

cat >"$run/nginx.conf" <<CONF
daemon off;
user root;
pid $run/nginx.pid;
error_log $run/nginx-error.log;
events {}
http {
    access_log off;
    client_body_temp_path $run/body;
    fastcgi_temp_path $run/fastcgi;
    server {
        listen 127.0.0.1:8080;
        root $root/src;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass 127.0.0.1:9000;
        }
    }
}
CONF
nginx -p "$run" -c "$run/nginx.conf" 2>/dev/null &

# The first request compiles the page: without a company ID it redirects to Home.aspx.
for _ in $(seq 120); do
    kill -0 $standin 2>/dev/null || { echo "the SQL Server stand-in stopped"; exit 1; }
    code=$(curl -s -o /dev/null -w '%{http_code}' http://127.0.0.1:8080/CompanyAccount.aspx || true)
    [ "$code" = 302 ] && (echo >/dev/tcp/127.0.0.1/14330) 2>/dev/null && break
    sleep 1
done
[ "$code" = 302 ] || { echo "the site did not start:"; cat "$run/mono.log" "$run/nginx-error.log"; exit 1; }
echo "CompanyAccount is served at http://127.0.0.1:8080/CompanyAccount.aspx?a=<company ID>"
wait
