#!/usr/bin/env bash
# Starts the services VelleLio needs on this machine: the PostgreSQL cluster, the database
# `vellelio` with the files of database/, and the SQL Server stand-in (stubs/SqlServerTds).
# Idempotent: every step is skipped or repeated harmlessly when already done.
set -euo pipefail

RAIZ="$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)"
# The stand-in's port is its own setting (stubs/SqlServerTds/appsettings.json).
PUERTO_TDS="$(grep -o '"Puerto": *[0-9]*' "$RAIZ/stubs/SqlServerTds/appsettings.json" | grep -o '[0-9]*$')"

esperar_puerto() { # $1 port, $2 seconds
  for _ in $(seq 1 "$2"); do
    if (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; then return 0; fi
    sleep 1
  done
  echo "puerto $1 no responde" >&2; return 1
}

# 1. PostgreSQL 15 (Debian cluster)
if ! pg_lsclusters -h 15 main | grep -q online; then
  pg_ctlcluster 15 main start
fi
esperar_puerto 5432 30

# 2. Role and database
psql_pg() { (cd / && runuser -u postgres -- psql -v ON_ERROR_STOP=1 -qtAX -c "$1"); }
if [ "$(psql_pg "SELECT 1 FROM pg_roles WHERE rolname='vellelio'")" != "1" ]; then
  psql_pg "CREATE ROLE vellelio LOGIN PASSWORD 'vellelio'"
fi
# VELLELIO_BD_NUEVA=1 (as .ci/run sets it) starts from an empty database.
if [ "${VELLELIO_BD_NUEVA:-0}" = 1 ]; then
  psql_pg "DROP DATABASE IF EXISTS vellelio WITH (FORCE)"
fi
if [ "$(psql_pg "SELECT 1 FROM pg_database WHERE datname='vellelio'")" != "1" ]; then
  psql_pg "CREATE DATABASE vellelio OWNER vellelio"
fi

# 3. database/*.sql in name order
for f in "$RAIZ"/database/*.sql; do
  [ -e "$f" ] || continue
  PGPASSWORD=vellelio PGOPTIONS="-c client_min_messages=warning" psql -h 127.0.0.1 -U vellelio -d vellelio -v ON_ERROR_STOP=1 -q -f "$f" >/dev/null
done

# 4. SQL Server stand-in (TDS over PostgreSQL)
if ! (exec 3<>"/dev/tcp/127.0.0.1/$PUERTO_TDS") 2>/dev/null; then
  dotnet build "$RAIZ/stubs/SqlServerTds/SqlServerTds.csproj" -c Release -v q -nologo >/tmp/SqlServerTds.build.log 2>&1 \
    || { cat /tmp/SqlServerTds.build.log >&2; exit 1; }
  (cd "$RAIZ/stubs/SqlServerTds/bin/Release"; nohup dotnet SqlServerTds.dll >/tmp/SqlServerTds.log 2>&1 & echo $! >/tmp/SqlServerTds.pid)
fi
esperar_puerto "$PUERTO_TDS" 60

# 5. The stand-in printer (stubs/Impresora) and the SMTP stand-in (stubs/SmtpServidor)
export VELLELIO_IMPRESION="${VELLELIO_IMPRESION:-/tmp/vellelio-impresion}"
sh "$RAIZ/stubs/Impresora/instalar.sh"
bash "$RAIZ/stubs/SmtpServidor/iniciar.sh"

# 6. SIAT stand-in (stubs/SiatServicios, 127.0.0.1:18085)
# Its port is its own setting (stubs/SiatServicios/SiatServicios.json, "Url").
PUERTO_SIAT="$(grep -o '"Url": *"http://127.0.0.1:[0-9]*' "$RAIZ/stubs/SiatServicios/SiatServicios.json" | grep -o '[0-9]*$')"
if ! (exec 3<>"/dev/tcp/127.0.0.1/$PUERTO_SIAT") 2>/dev/null; then
  dotnet build "$RAIZ/stubs/SiatServicios/SiatServicios.csproj" -v q -nologo >/tmp/SiatServicios.build.log 2>&1 \
    || { cat /tmp/SiatServicios.build.log >&2; exit 1; }
  (cd "$RAIZ/stubs/SiatServicios/bin/Debug"; nohup dotnet SiatServicios.dll >/tmp/SiatServicios.log 2>&1 & echo $! >/tmp/SiatServicios.pid)
fi
esperar_puerto "$PUERTO_SIAT" 60

echo "servicios listos: PostgreSQL 5432, SqlServerTds $PUERTO_TDS, SIAT $PUERTO_SIAT"
