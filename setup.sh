#!/usr/bin/env bash
# Installs what is missing (Mono, Xvfb, MariaDB, CUPS with cups-pdf), then starts MariaDB with
# db/meltavia.sql loaded, CUPS with the Etiquetas queue (PDFs in /tmp/etiquetas-pdf) and Xvfb on :99.
set -e
cd "$(dirname "$0")"
export PATH="$PATH:/usr/sbin:/sbin"
if ! command -v mono >/dev/null || ! command -v mariadbd >/dev/null || ! command -v Xvfb >/dev/null || [ ! -d /usr/share/ppd/cups-pdf ]; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y mono-devel libmono-system-windows-forms4.0-cil libgdiplus xvfb mariadb-server
  DEBIAN_FRONTEND=noninteractive apt-get install -y --no-install-recommends printer-driver-cups-pdf
fi

D=/tmp/mariadb; S=$D/mysqld.sock; mkdir -p $D && chown mysql:mysql $D
[ -d $D/data/mysql ] || mariadb-install-db --user=mysql --datadir=$D/data --skip-test-db >/dev/null
mariadb-admin --socket=$S ping >/dev/null 2>&1 || { mariadbd --user=mysql --datadir=$D/data --socket=$S --port=3306 \
  --bind-address=127.0.0.1 --skip-name-resolve --pid-file=$D/mysqld.pid --log-error=$D/err.log </dev/null >/dev/null 2>&1 & }
for i in $(seq 60); do mariadb-admin --socket=$S ping >/dev/null 2>&1 && break; sleep 0.5; done
mariadb --socket=$S -e "CREATE DATABASE IF NOT EXISTS meltavia; CREATE USER IF NOT EXISTS 'rotulos'@'127.0.0.1' IDENTIFIED BY 'rotulos';
  GRANT ALL ON meltavia.* TO 'rotulos'@'127.0.0.1';"
mariadb --socket=$S meltavia < db/meltavia.sql

OUT=/tmp/etiquetas-pdf; mkdir -p $OUT
printf 'Out %s\nAnonDirName %s\nUserUMask 0022\n' $OUT $OUT > /etc/cups/cups-pdf-etiquetas.conf
lpstat -r 2>/dev/null | grep -q 'is running' || /usr/sbin/cupsd
until lpstat -r 2>/dev/null | grep -q 'is running'; do sleep 0.1; done
lpadmin -p Etiquetas -v cups-pdf:/etiquetas -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd -o TitlePref=1 -o Label=1 -o printer-is-shared=false
cupsenable Etiquetas; cupsaccept Etiquetas

pgrep -x Xvfb >/dev/null || { rm -f /tmp/.X99-lock; Xvfb :99 -screen 0 1024x768x24 -noreset >/dev/null 2>&1 & sleep 1; }
