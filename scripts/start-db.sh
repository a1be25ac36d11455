#!/usr/bin/env bash
# Installs PostgreSQL 15 from Debian's packages where it is missing, starts it, creates the bralerio role and
# database afresh and loads the reports' schema. Connection: Host=localhost;Username=bralerio;Password=bralerio;Database=bralerio
set -euo pipefail
cd "$(dirname "$0")/.."
if [ ! -x /usr/lib/postgresql/15/bin/postgres ]; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y postgresql-15
fi
pg_lsclusters -h | grep -q '^15 \+main ' || pg_createcluster 15 main
# A machine restored from an image keeps the pid and lock files of a server that no longer runs; their pids may now
# be another process's, which would pass for a running server, so they go when no postgres process runs
pgrep -x postgres > /dev/null || rm -f /var/lib/postgresql/15/main/postmaster.pid /var/run/postgresql/15-main.pid \
  /var/run/postgresql/.s.PGSQL.5432.lock
pg_ctlcluster 15 main status > /dev/null || pg_ctlcluster 15 main start
for i in $(seq 30); do pg_isready -q -h localhost && break; sleep 1; done
export PGOPTIONS="-c client_min_messages=warning"
(cd / && runuser -u postgres -- psql -q -v ON_ERROR_STOP=1) <<'SQL'
DROP DATABASE IF EXISTS bralerio WITH (FORCE);
DROP ROLE IF EXISTS bralerio;
CREATE ROLE bralerio LOGIN PASSWORD 'bralerio';
CREATE DATABASE bralerio OWNER bralerio;
SQL
PGPASSWORD=bralerio psql -q -h localhost -U bralerio -d bralerio -v ON_ERROR_STOP=1 \
  -f src/Bralerio.AppServices.DataAccess.VMGold.MI/Schema/REOffice.sql
