#!/usr/bin/env bash
# Serves src/ at http://localhost:8080/ through nginx and fastcgi-mono-server4, on the local
# PostgreSQL database, until it is stopped (Ctrl-C or TERM), which ends both servers.
set -e
cd "$(dirname "$0")"
root=$PWD
for tool in mono fastcgi-mono-server4 nginx pg_ctlcluster; do
  command -v $tool >/dev/null || missing=1
done
if [ -n "$missing" ]; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete mono-fastcgi-server4 nginx-light postgresql
fi

read -r version cluster _ < <(pg_lsclusters -h | head -n 1)
pg_ctlcluster "$version" "$cluster" status >/dev/null || pg_ctlcluster "$version" "$cluster" start
sql() { (cd /tmp && su postgres -c "psql -qtAc \"$1\""); }
[ "$(sql "SELECT 1 FROM pg_roles WHERE rolname = 'frontend'")" = 1 ] || sql "CREATE ROLE frontend LOGIN PASSWORD 'frontend'"
[ "$(sql "SELECT 1 FROM pg_database WHERE datname = 'odinfeed'")" = 1 ] || sql "CREATE DATABASE odinfeed OWNER frontend"
PGPASSWORD=frontend psql -h localhost -U frontend -d odinfeed -q -v ON_ERROR_STOP=1 -f db/schema.sql

dotnet build src/FrontEnd.csproj -nologo -v q

run=$(mktemp -d)
cat > "$run/nginx.conf" <<EOF
daemon off;
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
  access_log off;
  server {
    listen 8080;
    root $root/src;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:9000;
    }
  }
}
EOF
fastcgi-mono-server4 /applications=/:"$root/src" /socket=tcp:127.0.0.1:9000 &
fastcgi=$!
nginx -c "$run/nginx.conf" -p "$run" &
web=$!
trap 'kill $fastcgi $web 2>/dev/null; rm -rf "$run"' EXIT
trap 'exit 0' INT TERM
wait -n
