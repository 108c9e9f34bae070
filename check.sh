#!/usr/bin/env bash
# Installs what this machine lacks, builds the library and runs its tests (as root).
set -euo pipefail
cd "$(dirname "$0")"
export DEBIAN_FRONTEND=noninteractive

apt-get update
apt-get install -y --no-install-recommends mono-devel libgdiplus socat \
    cups printer-driver-cups-pdf poppler-utils fonts-dejavu-core postgresql

# CUPS with one receipt queue on cups-pdf, which leaves each job as a PDF under ~/PDF,
# named job_<id>-<title>.pdf so that jobs with one title do not overwrite each other.
sed -i 's/^#\?Label .*/Label 1/' /etc/cups/cups-pdf.conf
for try in $(seq 50); do
    lpstat -r | grep -q "is running" && break
    pgrep -x cupsd >/dev/null || cupsd
    sleep 0.2
done
lpadmin -p PrintXP-PDF -E -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_noopt.ppd

# PostgreSQL with the database, role and password that src/PrintXP.ini names, and the schema.
service postgresql start
su postgres -c "psql -q -v ON_ERROR_STOP=1" <<'SQL'
SELECT 'CREATE ROLE printxp LOGIN PASSWORD ''printxp''' WHERE NOT EXISTS (SELECT FROM pg_roles WHERE rolname = 'printxp')\gexec
SELECT 'CREATE DATABASE printxp OWNER printxp' WHERE NOT EXISTS (SELECT FROM pg_database WHERE datname = 'printxp')\gexec
SQL
PGPASSWORD=printxp psql -q -h localhost -U printxp -d printxp -v ON_ERROR_STOP=1 -f src/POSUNIT.sql

# Native stand-ins: stubs/native/X.c becomes stubs/native/libX.so.
for c in stubs/native/*.c; do
    gcc -Wall -O2 -shared -fPIC -o "stubs/native/lib$(basename "$c" .c).so" "$c" -ldl
done

dotnet build tests/PrintXP.Tests
# Serial tests open pseudo-terminals: the modem-control stand-in answers their ioctls.
LD_PRELOAD="$PWD/stubs/native/libptymodem.so" dotnet test tests/PrintXP.Tests --no-build
