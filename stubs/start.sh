#!/usr/bin/env bash
# Starts what stands in for the shop's SQL Server: MariaDB (if it isn't running) with the
# database loaded afresh from db/, then the TDS listener (Program.cs) on 127.0.0.1:1433 in
# the background; returns once the listener accepts connections.
set -e
cd "$(dirname "$0")/.."

if ! mariadb-admin ping --silent 2>/dev/null; then
  service mariadb start >/dev/null
fi

mariadb -e "DROP DATABASE IF EXISTS eshop; CREATE DATABASE eshop;
  CREATE USER IF NOT EXISTS 'eshop'@'localhost' IDENTIFIED BY 'eshop';
  GRANT ALL ON eshop.* TO 'eshop'@'localhost';"
mariadb eshop < db/tables.sql
mariadb eshop < db/procedures.sql

if ! (exec 3<>/dev/tcp/127.0.0.1/1433) 2>/dev/null; then
  dotnet build stubs -c Release -v q --nologo >/dev/null
  nohup dotnet stubs/bin/Release/net10.0/SqlServerStandIn.dll > /tmp/sqlserver-stand-in.log 2>&1 &
  for i in $(seq 60); do
    (exec 3<>/dev/tcp/127.0.0.1/1433) 2>/dev/null && break
    sleep 0.5
  done
fi
(exec 3<>/dev/tcp/127.0.0.1/1433) 2>/dev/null || { cat /tmp/sqlserver-stand-in.log; exit 1; }
echo "SQL Server stand-in ready on 127.0.0.1:1433"
