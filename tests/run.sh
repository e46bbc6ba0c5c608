#!/bin/bash
# Installs and starts what the tests need (PostgreSQL through ODBC, the SMTP and POP3 servers of
# stubs/ with a certificate made for the SMTP one, Xvfb), then builds and runs every test. Run it
# as root from the project folder.
set -euo pipefail
cd "$(dirname "$0")/.."
export DEBIAN_FRONTEND=noninteractive MONO_IOMAP=all LANG=C.UTF-8
apt-get update -q
apt-get install -y -q mono-devel libmono-system-windows-forms4.0-cil libmono-i18n-cjk4.0-cil \
  libmono-oracle4.0-cil unixodbc odbc-postgresql postgresql xvfb xauth python3-aiosmtpd dovecot-pop3d openssl

service postgresql start
psql_() { su postgres -c "cd / && psql -qtAc \"$1\""; }
[ "$(psql_ "select 1 from pg_roles where rolname = 'dataunit'")" = 1 ] || psql_ "create role dataunit login password 'dataunit'"
[ "$(psql_ "select 1 from pg_database where datname = 'dataunit'")" = 1 ] || psql_ "create database dataunit owner dataunit"

mkdir -p .run
[ -f .run/smtp.crt ] || openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj /CN=localhost \
  -addext subjectAltName=DNS:localhost,IP:127.0.0.1 -keyout .run/smtp.key -out .run/smtp.crt 2>/dev/null
pkill -f stubs/smtp_server.py || true
while pgrep -f stubs/smtp_server.py >/dev/null; do sleep 0.2; done
nohup /usr/bin/python3 stubs/smtp_server.py 2525 dataunit secret .run/mail .run/smtp.crt .run/smtp.key > .run/smtp.log 2>&1 &
install -d -o mail -g mail .run/pop3/home
sed "s|@RUN@|$PWD/.run/pop3|" stubs/dovecot.conf > .run/pop3/dovecot.conf
pkill -x dovecot || true
while pgrep -x dovecot >/dev/null; do sleep 0.2; done
dovecot -c .run/pop3/dovecot.conf
for port in 2525 110 5432; do
  for i in $(seq 100); do (echo > /dev/tcp/127.0.0.1/$port) 2>/dev/null && break; sleep 0.1; done
done

xvfb-run -a -s "-screen 0 1024x768x24" dotnet test
