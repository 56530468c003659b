#!/usr/bin/env bash
# Stand-in for the ERP's SQL Server: a private MariaDB server (Debian's mariadb-server) holding database `dbo`
# with the module's tables (sql/schema.sql, turned into MariaDB DDL by the sed rules below) and the ERP's (erp.sql).
# Usage: mariadb.sh start|stop. `start` prints the connection string for PRITEMEX_DB on stdout; port: PRITEMEX_DB_PORT.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
port=${PRITEMEX_DB_PORT:-3307}
data=$here/data
sock=$data/mysqld.sock
client() { mariadb --no-defaults --socket="$sock" -uroot "$@"; }
up() { client -e 'SELECT 1' >/dev/null 2>&1; }

# T-SQL DDL -> MariaDB DDL. The database is named dbo, so the dbo. prefixes stay valid.
tsql_rules='/^[[:space:]]*GO[[:space:]]*$/d
s/IDENTITY\(1, *1\)/AUTO_INCREMENT/g
s/nvarchar\(max\)|\bntext\b/LONGTEXT/g
s/varbinary\(max\)/LONGBLOB/g
s/\bnvarchar\(/VARCHAR(/g
s/\bnchar\(/CHAR(/g
s/\bbit\b/BOOLEAN/g
s/\bdatetime\b/DATETIME(3)/g
s/GETDATE\(\)/CURRENT_TIMESTAMP(3)/g
s/\[([A-Za-z0-9_]+)\]/`\1`/g'

case "${1:-}" in
start)
    if up; then
        echo "MariaDB stand-in already running" >&2
    else
        if [ ! -d "$data/mysql" ]; then
            mkdir -p "$data"
            mariadb-install-db --no-defaults --user=root --datadir="$data" --skip-test-db \
                --auth-root-authentication-method=socket >"$data/install.log" 2>&1
        fi
        setsid mariadbd --no-defaults --user=root --datadir="$data" --socket="$sock" --pid-file="$data/mariadbd.pid" \
            --port="$port" --bind-address=127.0.0.1 --log-error="$data/error.log" --skip-log-bin \
            --innodb-buffer-pool-size=64M </dev/null >/dev/null 2>&1 &
        for _ in $(seq 300); do up && break; sleep 0.1; done
        up || { echo "MariaDB did not start; see $data/error.log" >&2; exit 1; }
    fi
    if ! client -e 'USE dbo' 2>/dev/null; then
        client -e "CREATE DATABASE dbo CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
            CREATE USER IF NOT EXISTS pritemex@'127.0.0.1' IDENTIFIED BY 'pritemex';
            GRANT ALL ON dbo.* TO pritemex@'127.0.0.1';"
        sed -E "$tsql_rules" "$here/../../sql/schema.sql" | client dbo
        client dbo <"$here/erp.sql"
    fi
    port=$(client -N -e 'SELECT @@port')
    echo "Server=127.0.0.1;Port=$port;Database=dbo;User ID=pritemex;Password=pritemex;CharSet=utf8mb4;SslMode=None;UseAffectedRows=false"
    ;;
stop)
    if up; then mariadb-admin --no-defaults --socket="$sock" -uroot shutdown; else echo "MariaDB stand-in not running" >&2; fi
    ;;
*)
    echo "usage: $0 start|stop" >&2
    exit 2
    ;;
esac
