#!/usr/bin/env bash
# Builds and starts the web application on 127.0.0.1 (nginx-light in front of mono-fastcgi-server4) with the stand-ins
# its jobs call, or stops them all.
#   ./servidor.sh start   build, start the SQL Server stand-in (127.0.0.1:1433, data in $DATOS_SQL) and the PAC stand-in
#                         (the address web.config names; what it knows in $PAC_CUENTAS, $PAC_EMISORES, $PAC_CERTIFICADOS
#                         and $PAC_FOLIOS, see README), then serve http://127.0.0.1:${PUERTO_WEB:-8080}/
#   ./servidor.sh stop    stop every server it started
set -euo pipefail
cd "$(dirname "$0")"
RAIZ=$(pwd)
APP="$RAIZ/SuperADMINISTRADOR.Web"
ESTADO="${ESTADO_SERVIDOR:-/tmp/superadministrador-web}"
PUERTO_WEB="${PUERTO_WEB:-8080}"
PUERTO_FASTCGI="${PUERTO_FASTCGI:-9000}"
DATOS_SQL="${DATOS_SQL:-$ESTADO/sql}"
# The PAC stand-in's port, from the address the web application calls it at.
PUERTO_PAC=$(sed -n 's|.*key="PAC_FD.Timbrado" value="http://127.0.0.1:\([0-9]*\)/.*|\1|p' "$APP/web.config")
export MONO_IOMAP=all

# Starts a stand-in in the background and waits until its log shows the line it prints once it listens.
iniciar() {
  local nombre=$1 aviso=$2
  shift 2
  nohup mono "$@" > "$ESTADO/logs/$nombre.log" 2>&1 &
  echo $! > "$ESTADO/$nombre.pid"
  for _ in $(seq 1 100); do grep -q "$aviso" "$ESTADO/logs/$nombre.log" && return 0; sleep 0.2; done
  echo "$nombre no arrancó; vea $ESTADO/logs/$nombre.log" >&2
  return 1
}

# Stops the server whose process id $ESTADO/<name>.pid holds.
parar() {
  local archivo="$ESTADO/$1.pid" pid
  [ -f "$archivo" ] || return 0
  pid=$(cat "$archivo")
  kill "$pid" 2>/dev/null || true
  for _ in $(seq 1 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.1; done
  kill -9 "$pid" 2>/dev/null || true
  rm -f "$archivo"
}

detener() {
  if [ -f "$ESTADO/nginx.pid" ]; then nginx -p "$ESTADO" -c "$ESTADO/nginx.conf" -s quit 2>/dev/null || true; fi
  for nombre in fastcgi sql pac; do parar "$nombre"; done
}

case "${1:-}" in
  start)
    detener
    dotnet build "$APP/SuperADMINISTRADOR.Web.csproj" -nologo -v q
    dotnet build stubs/ServidorSQL/ServidorSQL.csproj -nologo -v q
    dotnet build stubs/ServidorPAC/ServidorPAC.csproj -nologo -v q
    mkdir -p "$ESTADO/logs"
    iniciar sql "Servidor SQL en" stubs/ServidorSQL/bin/Debug/net48/ServidorSQL.exe 1433 "$DATOS_SQL" "$APP/Config/Esquema.sql" SuperADMINISTRADOR
    datos_pac=()
    for cuenta in ${PAC_CUENTAS:-}; do datos_pac+=("$cuenta"); done
    for rfc in ${PAC_EMISORES:-}; do datos_pac+=("$rfc"); done
    for cer in ${PAC_CERTIFICADOS:-}; do datos_pac+=("cer=$cer"); done
    for folios in ${PAC_FOLIOS:-}; do datos_pac+=("folios=$folios"); done
    iniciar pac "Servidor de PAC en" stubs/ServidorPAC/bin/Debug/net48/ServidorPAC.exe "$PUERTO_PAC" "${datos_pac[@]}"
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
