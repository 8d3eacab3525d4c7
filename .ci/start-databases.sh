#!/usr/bin/env bash
# Installs (Debian's packages) and starts the test databases on loopback: PostgreSQL on 127.0.0.1:5432 and MariaDB on
# 127.0.0.1:3306, each with database draritix_test owned by user draritix (password draritix), and unixODBC with the
# PostgreSQL ODBC driver. Sets nothing else; the tests read DRARITIX_TEST_POSTGRESQL / DRARITIX_TEST_MYSQL when given.
set -euo pipefail
sudo=""; [ "$(id -u)" -eq 0 ] || sudo=sudo

need=""
command -v pg_ctlcluster >/dev/null || need="$need postgresql"
command -v mariadbd >/dev/null || need="$need mariadb-server"
command -v odbcinst >/dev/null || need="$need unixodbc"
odbcinst -q -d 2>/dev/null | grep -q "PostgreSQL Unicode" || need="$need odbc-postgresql"
if [ -n "$need" ]; then
    export DEBIAN_FRONTEND=noninteractive
    $sudo apt-get update -qq && $sudo apt-get install -y -qq $need >/dev/null
fi

pgversion=$(ls /etc/postgresql | sort -n | tail -1)
$sudo pg_ctlcluster "$pgversion" main status >/dev/null 2>&1 || $sudo pg_ctlcluster "$pgversion" main start
$sudo su postgres -c "psql -q -tc \"select 1 from pg_roles where rolname = 'draritix'\"" | grep -q 1 \
    || $sudo su postgres -c "psql -q -c \"create role draritix login password 'draritix'\""
$sudo su postgres -c "psql -q -tc \"select 1 from pg_database where datname = 'draritix_test'\"" | grep -q 1 \
    || $sudo su postgres -c "psql -q -c \"create database draritix_test owner draritix\""

if ! $sudo mariadb-admin ping >/dev/null 2>&1; then
    $sudo mkdir -p /run/mysqld && $sudo chown mysql:mysql /run/mysqld
    ($sudo mariadbd-safe --bind-address=127.0.0.1 --port=3306 >/dev/null 2>&1 &)
    for i in $(seq 1 60); do $sudo mariadb-admin ping >/dev/null 2>&1 && break; sleep 1; done
fi
$sudo mariadb -e "create database if not exists draritix_test; create user if not exists 'draritix'@'127.0.0.1' identified by 'draritix'; create user if not exists 'draritix'@'localhost' identified by 'draritix'; grant all on draritix_test.* to 'draritix'@'127.0.0.1'; grant all on draritix_test.* to 'draritix'@'localhost';"
