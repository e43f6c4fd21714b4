# Stand-in for SQL Server: a throwaway MariaDB server with the tables of sql/schema.sql.
# Meant to be sourced (". stubs/mariadb.sh"): installs Debian's mariadb-server when it is
# missing, starts the server once on 127.0.0.1:${DBPORT:-3307}, recreates the database dbo and
# exports DBZUGRIFF and DBVERBINDUNG for DatenzugriffFabrik.

_ersatz_starten() {
    local port=${DBPORT:-3307}
    local ordner=/tmp/sqlserverersatz-$port
    local wurzel
    wurzel=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd) || return 1
    local verbinden=(--protocol=tcp -h127.0.0.1 -P"$port" -uroot)

    if ! command -v mariadbd >/dev/null 2>&1 && [ ! -x /usr/sbin/mariadbd ]; then
        echo "mariadb.sh: installing mariadb-server" >&2
        export DEBIAN_FRONTEND=noninteractive
        { apt-get install -y mariadb-server || { apt-get update && apt-get install -y mariadb-server; }; } >/dev/null || return 1
    fi

    if ! mariadb-admin "${verbinden[@]}" ping >/dev/null 2>&1; then
        rm -rf "$ordner" && mkdir -p "$ordner" || return 1
        mariadb-install-db --no-defaults --user=root --datadir="$ordner/daten" \
            --auth-root-authentication-method=normal >"$ordner/install.log" 2>&1 || { cat "$ordner/install.log" >&2; return 1; }
        (PATH=$PATH:/usr/sbin mariadbd --no-defaults --user=root --datadir="$ordner/daten" \
            --socket="$ordner/mariadb.sock" --pid-file="$ordner/mariadb.pid" \
            --bind-address=127.0.0.1 --port="$port" --lower-case-table-names=1 >"$ordner/server.log" 2>&1 &)
        local versuch
        for versuch in $(seq 60); do
            mariadb "${verbinden[@]}" -e "SELECT 1" >/dev/null 2>&1 && break
            sleep 0.5
        done
    fi

    { echo "DROP DATABASE IF EXISTS dbo; CREATE DATABASE dbo; USE dbo;"
      sed -e 's/\bTINYINT\b/TINYINT UNSIGNED/g' -e 's/\bBIT\b/BOOLEAN/g' "$wurzel/sql/schema.sql"
    } | mariadb "${verbinden[@]}" || { cat "$ordner/server.log" >&2; return 1; }

    export DBZUGRIFF="SqlServerErsatz.MariaDbZugriff, SqlServerErsatz"
    export DBVERBINDUNG="Server=127.0.0.1;Port=$port;User=root;Database=dbo"
}

_ersatz_starten
