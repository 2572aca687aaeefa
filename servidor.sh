#!/usr/bin/env bash
# Builds and starts the web application on 127.0.0.1 (nginx-light in front of mono-fastcgi-server4), or stops it.
#   ./servidor.sh start   build, then serve http://127.0.0.1:${PUERTO_WEB:-8080}/
#   ./servidor.sh stop    stop both servers
set -euo pipefail
cd "$(dirname "$0")"
RAIZ=$(pwd)
APP="$RAIZ/SuperADMINISTRADOR.Web"
ESTADO="${ESTADO_SERVIDOR:-/tmp/superadministrador-web}"
PUERTO_WEB="${PUERTO_WEB:-8080}"
PUERTO_FASTCGI="${PUERTO_FASTCGI:-9000}"
export MONO_IOMAP=all

detener() {
  if [ -f "$ESTADO/nginx.pid" ]; then nginx -p "$ESTADO" -c "$ESTADO/nginx.conf" -s quit 2>/dev/null || true; fi
  if [ -f "$ESTADO/fastcgi.pid" ]; then
    pid=$(cat "$ESTADO/fastcgi.pid")
    kill "$pid" 2>/dev/null || true
    for _ in $(seq 1 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.1; done
    kill -9 "$pid" 2>/dev/null || true
    rm -f "$ESTADO/fastcgi.pid"
  fi
}

case "${1:-}" in
  start)
    detener
    dotnet build "$APP/SuperADMINISTRADOR.Web.csproj" -nologo -v q
    mkdir -p "$ESTADO/logs"
    cat > "$ESTADO/nginx.conf" <<CONF
pid $ESTADO/nginx.pid;
error_log $ESTADO/logs/error.log;
events {}
http {
  access_log $ESTADO/logs/access.log;
  client_body_temp_path $ESTADO/body;
  fastcgi_temp_path $ESTADO/fastcgi_temp;
  server {
    listen 127.0.0.1:$PUERTO_WEB;
    root $APP;
    location / {
      fastcgi_pass 127.0.0.1:$PUERTO_FASTCGI;
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
    }
  }
}
CONF
    nohup fastcgi-mono-server4 /applications=/:"$APP"/ /socket=tcp:127.0.0.1:"$PUERTO_FASTCGI" \
      > "$ESTADO/logs/fastcgi.log" 2>&1 &
    echo $! > "$ESTADO/fastcgi.pid"
    nginx -p "$ESTADO" -c "$ESTADO/nginx.conf"
    for _ in $(seq 1 100); do
      curl -sf -o /dev/null "http://127.0.0.1:$PUERTO_WEB/Home/Error404" && break
      sleep 0.5
    done
    echo "Servidor en http://127.0.0.1:$PUERTO_WEB/"
    ;;
  stop)
    detener
    echo "Servidor detenido"
    ;;
  *)
    echo "uso: $0 start|stop" >&2
    exit 2
    ;;
esac
