#!/usr/bin/env bash
# The project's private PostgreSQL 15 cluster for GAGLibrary (Oracle replacement in stubs/Devart.Data.Oracle).
#   scripts/db.sh start   creates the cluster in .pgdata/ when missing (schema and roles), starts it on 127.0.0.1
#   scripts/db.sh stop    stops it
# Connection (the GAG_TEST_CONNECTION setting): Data Source=127.0.0.1;Port=$GAG_DB_PORT;Service Name=gag
# Roles: gag_admin/gag_admin (may grant roles) and gag_other/gag_other, both users of GAG (gag_user rows),
# gag_users (their table rights), gag_context_role (a database context's role).
set -eu
cd "$(dirname "$0")/.."
BIN=/usr/lib/postgresql/15/bin
DIR="$PWD/.pgdata"
PORT="${GAG_DB_PORT:-55432}"
as_pg() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }
psql_pg() { as_pg "$BIN/psql" -X -q -v ON_ERROR_STOP=1 -h "$DIR" -p "$PORT" -U postgres "$@"; }

case "${1:-}" in
start)
	fresh=
	if [ ! -f "$DIR/PG_VERSION" ]; then
		mkdir -p "$DIR"
		[ "$(id -u)" = 0 ] && chown postgres "$DIR"
		as_pg "$BIN/initdb" -D "$DIR" -U postgres -E UTF8 --locale=C --auth-local=trust --auth-host=scram-sha-256 >/dev/null
		fresh=1
	fi
	as_pg "$BIN/pg_ctl" -D "$DIR" -l "$DIR/server.log" -w status >/dev/null 2>&1 ||
		as_pg "$BIN/pg_ctl" -D "$DIR" -l "$DIR/server.log" -w -o "-h 127.0.0.1 -p $PORT -k $DIR" start >/dev/null
	if [ -n "$fresh" ]; then
		psql_pg -c "CREATE DATABASE gag"
		psql_pg -d gag -f 006_GALMEZAGAGGAGLibrary/sql/schema.sql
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
	echo "PostgreSQL on 127.0.0.1:$PORT (data in .pgdata/)"
	;;
stop)
	[ -f "$DIR/PG_VERSION" ] && as_pg "$BIN/pg_ctl" -D "$DIR" -w -m fast stop >/dev/null 2>&1 || true
	;;
*)
	echo "usage: $0 start|stop" >&2
	exit 2
	;;
esac
