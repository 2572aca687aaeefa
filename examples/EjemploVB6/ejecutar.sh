#!/usr/bin/env bash
# Builds the example and the stand-in of the web services, starts the stand-in on 127.0.0.1:8090 for the test
# issuer's RFC, runs the example (it prints the stamped UUID) and stops the stand-in.
set -euo pipefail
cd "$(dirname "$0")/../.."
dotnet build examples/EjemploVB6/EjemploVB6.vbproj -nologo -v q
dotnet build stubs/ServidorPAC/ServidorPAC.csproj -nologo -v q
salida=$(mktemp -d)
mono stubs/ServidorPAC/bin/Debug/net48/ServidorPAC.exe 8090 AAA010101AAA > "$salida/servidor.log" 2>&1 &
servidor=$!
trap 'kill $servidor 2>/dev/null || true' EXIT
for _ in $(seq 1 50); do grep -q "Servidor de PAC" "$salida/servidor.log" && break; sleep 0.2; done
mono examples/EjemploVB6/bin/Debug/net48/EjemploVB6.exe tests/VelleLio.Tests/Datos/csd "$salida"
