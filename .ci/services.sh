#!/usr/bin/env bash
# Installs what a fresh machine lacks and starts the servers that the programs and the tests use,
# all on 127.0.0.1: MariaDB (port 3306) in MSSQL mode, with table names case-insensitive as on SQL
# Server and the schema of db/; Redis (6379) and mosquitto (1883). Running it again reloads the
# schema, so each test run starts from the seed rows.
set -euo pipefail
cd "$(dirname "$0")/.."
need=()
command -v mono >/dev/null || need+=(mono-complete)
command -v mariadbd >/dev/null || need+=(mariadb-server)
command -v redis-server >/dev/null || need+=(redis-server)
command -v mosquitto >/dev/null || need+=(mosquitto)
if [ ${#need[@]} -gt 0 ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${need[@]}" >/dev/null
fi
# A server that runs without these options (e.g. one the package started) is restarted with them.
if [ "$(mariadb -Nse "select @@lower_case_table_names = 1 and @@sql_mode like '%MSSQL%'" 2>/dev/null)" != 1 ]; then
  mariadb-admin shutdown >/dev/null 2>&1 || true
  mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
  (setsid mariadbd --user=mysql --bind-address=127.0.0.1 --port=3306 --sql-mode=MSSQL --lower-case-table-names=1 >/tmp/mariadb.log 2>&1 &)
  for _ in $(seq 60); do mariadb-admin ping >/dev/null 2>&1 && break; sleep 1; done
fi
# RCULogReceiver resolves the log server's name for every hotel but 1564: here it is this machine.
getent hosts log-nas.example >/dev/null || printf '\n127.0.0.1 log-nas.example\n' >> /etc/hosts
if [ -f db/schema.sql ]; then mariadb < db/schema.sql; fi
redis-cli -h 127.0.0.1 ping >/dev/null 2>&1 || redis-server --bind 127.0.0.1 --port 6379 --save '' --daemonize yes >/dev/null
pgrep -x mosquitto >/dev/null || mosquitto -d -p 1883
