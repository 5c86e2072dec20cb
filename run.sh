#!/usr/bin/env bash
# ./run.sh start | test — builds wsSubjectDirectory3 and serves it: PostgreSQL, fastcgi-mono-server4, nginx on 127.0.0.1:8085.
set -eu
ROOT=$(cd "$(dirname "$0")" && pwd)
APP=$ROOT/src/Melnotec/wsSubjectDirectory3
RUN=/tmp/wsSubjectDirectory3
PIDS=()

psql_admin() {
	if [ "$(id -u)" = 0 ]; then runuser -u postgres -- psql -qtA "$@"; else sudo -u postgres psql -qtA "$@"; fi
}

database() {
	pg_ctlcluster 15 main start 2>/dev/null || true
	[ -n "$(psql_admin -c "SELECT 1 FROM pg_roles WHERE rolname = 'sd3'")" ] || psql_admin -c "CREATE ROLE sd3 LOGIN PASSWORD 'sd3'"
	if [ "$1" = anew ]; then psql_admin -c "DROP DATABASE IF EXISTS sd3"; fi
	if [ -z "$(psql_admin -c "SELECT 1 FROM pg_database WHERE datname = 'sd3'")" ]; then
		psql_admin -c "CREATE DATABASE sd3 OWNER sd3"
		PGPASSWORD=sd3 psql -q -h 127.0.0.1 -U sd3 sd3 -f "$APP/schema.sql"
		if [ "$1" = anew ]; then PGPASSWORD=sd3 psql -q -h 127.0.0.1 -U sd3 sd3 -f "$ROOT/tests/data.sql"; fi
	fi
}

servers() {
	mkdir -p $RUN
	cat > $RUN/nginx.conf <<CONF
daemon off;
pid $RUN/nginx.pid;
error_log $RUN/nginx.log;
events {}
http {
	access_log off;
	server {
		listen 127.0.0.1:8085;
		root $APP;
		location / {
			fastcgi_pass 127.0.0.1:9000;
			include /etc/nginx/fastcgi_params;
			fastcgi_param PATH_INFO "";
			fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
		}
	}
}
CONF
	fastcgi-mono-server4 /applications=/:$APP,/upstream:$ROOT/stubs/upstream /socket=tcp:127.0.0.1:9000 > $RUN/fastcgi.log 2>&1 &
	PIDS+=($!)
	nginx -p $RUN -c $RUN/nginx.conf &
	PIDS+=($!)
	trap 'kill ${PIDS[*]} 2>/dev/null' EXIT
	for i in $(seq 60); do
		curl -sf -o /dev/null "http://127.0.0.1:8085/SubjectDirectoryService.asmx?wsdl" && return 0
		sleep 1
	done
	echo "the service did not start; see $RUN/fastcgi.log" >&2
	return 1
}

dotnet build "$APP" -v q -nologo
case "${1:-}" in
	start)
		database keep
		servers
		echo "http://127.0.0.1:8085/SubjectDirectoryService.asmx (Ctrl-C stops it)"
		wait
		;;
	test)
		database anew
		servers
		dotnet test "$ROOT/tests"
		;;
	*)
		echo "usage: $0 start|test" >&2
		exit 2
		;;
esac
