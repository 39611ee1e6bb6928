#!/usr/bin/env bash
# The project's private PostgreSQL 15 cluster for GAGLibrary (Oracle replacement in stubs/Devart.Data.Oracle).
#   scripts/db.sh start   creates the cluster in .pgdata/ when missing, starts it on 127.0.0.1 and makes the gag
#                         database with its schema and roles when the cluster does not hold it yet
#   scripts/db.sh stop    stops it
# Run as root where the postgres user cannot enter the checkout, the cluster is kept in /tmp/gag-pgdata-<checkout>.
# Connection (the GAG_TEST_CONNECTION setting): Data Source=127.0.0.1;Port=$GAG_DB_PORT;Service Name=gag
# Roles: gag_admin/gag_admin (may grant roles) and gag_other/gag_other, both users of GAG (gag_user rows),
# gag_users (their table rights), gag_context_role (a database context's role).
set -eu
cd "$(dirname "$0")/.."
BIN=/usr/lib/postgresql/15/bin
PORT="${GAG_DB_PORT:-55432}"
as_pg() { if [ "$(id -u)" = 0 ]; then (cd / && runuser -u postgres -- "$@"); else "$@"; fi; }
DIR="$PWD/.pgdata"
as_pg test -x "$PWD" || DIR="/tmp/gag-pgdata-$(printf %s "$PWD" | md5sum | cut -c1-12)"
psql_pg() { as_pg "$BIN/psql" -X -q -v ON_ERROR_STOP=1 -h "$DIR" -p "$PORT" -U postgres "$@"; }

case "${1:-}" in
start)
	if [ ! -f "$DIR/PG_VERSION" ]; then
		mkdir -p "$DIR"
		[ "$(id -u)" = 0 ] && chown postgres "$DIR"
		as_pg "$BIN/initdb" -D "$DIR" -U postgres -E UTF8 --locale=C --auth-local=trust --auth-host=scram-sha-256 >/dev/null
	fi
	as_pg "$BIN/pg_ctl" -D "$DIR" -l "$DIR/server.log" -w status >/dev/null 2>&1 ||
		as_pg "$BIN/pg_ctl" -D "$DIR" -l "$DIR/server.log" -w -o "-h 127.0.0.1 -p $PORT -k $DIR" start >/dev/null
	if [ -z "$(psql_pg -tAc "SELECT 1 FROM pg_database WHERE datname = 'gag'")" ]; then
		psql_pg -c "CREATE DATABASE gag"
		psql_pg -d gag < GAGLibrary/sql/schema.sql
		psql_pg -d gag <<'SQL'
CREATE ROLE gag_users NOLOGIN;
GRANT SELECT, INSERT, UPDATE, DELETE ON ALL TABLES IN SCHEMA public TO gag_users;
GRANT USAGE, SELECT ON ALL SEQUENCES IN SCHEMA public TO gag_users;
CREATE ROLE gag_admin LOGIN CREATEROLE PASSWORD 'gag_admin' IN ROLE gag_users;
CREATE ROLE gag_other LOGIN PASSWORD 'gag_other' IN ROLE gag_users;
CREATE ROLE gag_context_role NOLOGIN;
INSERT INTO gag_user (id, name) VALUES (nextval('gag_id_provider'), 'gag_admin'), (nextval('gag_id_provider'), 'gag_other');
SQL
	fi
	echo "PostgreSQL on 127.0.0.1:$PORT (data in $DIR)"
	;;
stop)
	[ -f "$DIR/PG_VERSION" ] && as_pg "$BIN/pg_ctl" -D "$DIR" -w -m fast stop >/dev/null 2>&1 || true
	;;
*)
	echo "usage: $0 start|stop" >&2
	exit 2
	;;
esac
