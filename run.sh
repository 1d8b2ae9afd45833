#!/usr/bin/env bash
# Builds the site and serves it at http://127.0.0.1:8080/ with Mono's fastcgi-mono-server4 behind
# nginx, beside the SQL Server stand-in of stubs/SqlServer.
#   ./run.sh serve   build, start, and serve until Ctrl-C
#   ./run.sh test    build, start on a fresh PuntoVta database, run the tests, stop
set -euo pipefail
cd "$(dirname "$0")"
root=$PWD
mode=${1:-serve}
work=$(mktemp -d)
pids=()
stop() {
    [ -f "$work/nginx.pid" ] && kill "$(cat "$work/nginx.pid")" 2>/dev/null || true
    for pid in "${pids[@]}"; do kill "$pid" 2>/dev/null || true; done
    wait 2>/dev/null || true
    rm -rf "$work"
}
trap stop EXIT

dotnet build src/CajaPuntoV.csproj -nologo -v q -clp:"ErrorsOnly;NoSummary"
mcs -nologo -r:Mono.Data.Sqlite -r:System.Data -out:"$work/SqlServer.exe" stubs/SqlServer/SqlServer.cs
[ -f src/App_Data/aspnetdb.sqlite ] || sqlite3 src/App_Data/aspnetdb.sqlite < src/App_Data/aspnetdb.sql

# The stand-in listens at the port that Web.config's PuntoVta connection string names.
sqlport=$(grep -o 'Data Source=127.0.0.1,[0-9]*' src/Web.config | cut -d, -f2)
database=src/App_Data/PuntoVta.sqlite
[ "$mode" = test ] && database=$work/PuntoVta.sqlite
mono "$work/SqlServer.exe" "$sqlport" src/App_Data/PuntoVta.sql "$database" & pids+=($!)
fastcgi-mono-server4 /applications=/:"$root/src" /socket=tcp:127.0.0.1:9080 & pids+=($!)
cat > "$work/nginx.conf" <<CONF
pid $work/nginx.pid;
events {}
http {
    access_log off;
    client_body_buffer_size 1m;
    server {
        listen 127.0.0.1:8080;
        root $root/src;
        location / {
            fastcgi_pass 127.0.0.1:9080;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF
nginx -p "$work" -e "$work/nginx-error.log" -c "$work/nginx.conf"

# The first request waits for Mono to compile the pages.
for _ in $(seq 120); do
    curl -sf -o /dev/null http://127.0.0.1:8080/ && break
    sleep 1
done
echo "CajaPuntoV at http://127.0.0.1:8080/"
if [ "$mode" = test ]; then
    dotnet test tests/CajaPuntoV.Tests -nologo
else
    wait
fi
