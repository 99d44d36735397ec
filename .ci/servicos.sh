#!/usr/bin/env bash
# Starts the servers that the programs and the tests use, on this machine only:
# PostgreSQL (postgres/postgres), Firebird 3 (SYSDBA/masterkey), CUPS with a cups-pdf queue named
# PDF, and the licence service stand-in on 127.0.0.1:8083.
set -euo pipefail
cd "$(dirname "$0")/.."

service postgresql start >/dev/null
su postgres -c "psql -qc \"ALTER USER postgres PASSWORD 'postgres'\"" >/dev/null

# The server writes the updater's backups into folders that the updater creates, so it runs as root.
if ! grep -q '^FBRunUser=root' /etc/init.d/firebird3.0; then
    sed -i 's/^FBRunUser=.*/FBRunUser=root/' /etc/init.d/firebird3.0
    service firebird3.0 stop >/dev/null || true
fi
service firebird3.0 start >/dev/null
sleep 1
# The package sets a random SYSDBA password; the programs and tests use masterkey.
. /etc/firebird/3.0/SYSDBA.password
base=$(mktemp -u /tmp/senha.XXXXXX.fdb)
printf "create database 'localhost:%s' user 'SYSDBA' password '%s';\nalter user SYSDBA password 'masterkey';\ncommit;\ndrop database;\n" \
    "$base" "$ISC_PASSWORD" | isql-fb -q
sed -i 's/^ISC_PASSWORD=.*/ISC_PASSWORD="masterkey"/' /etc/firebird/3.0/SYSDBA.password

service cups start >/dev/null
sleep 1
lpstat -v PDF >/dev/null 2>&1 || lpadmin -p PDF -E -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd 2>/dev/null

if ! (exec 3<>/dev/tcp/127.0.0.1/8083) 2>/dev/null; then
    nohup python3 stubs/licenca/servico.py 8083 >/tmp/servico-licenca.log 2>&1 &
    sleep 1
fi
