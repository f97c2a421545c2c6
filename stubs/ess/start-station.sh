#!/usr/bin/env bash
# Starts the ESS station stand-in: Debian's snmpd with station.conf beside this script, on
# 127.0.0.1 and the port given (default 16161), unless one already answers there. Installs
# snmpd and the snmp tools first when they are missing. "stop" as the first argument stops it.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
if [ "${1:-}" = stop ]; then
  port=${2:-16161}
  [ -f "/tmp/ess-station-$port.pid" ] && kill "$(cat "/tmp/ess-station-$port.pid")" 2>/dev/null || true
  rm -f "/tmp/ess-station-$port.pid"
  exit 0
fi
port=${1:-16161}
if ! command -v snmpd >/dev/null || ! command -v snmpget >/dev/null; then
  export DEBIAN_FRONTEND=noninteractive
  apt-get update -qq >/dev/null
  apt-get install -y -qq --no-install-recommends snmpd snmp >/dev/null
fi
answers() { snmpget -v1 -c public -M /dev/null -t 1 -r 0 "127.0.0.1:$port" 1.3.6.1.4.1.1206.4.2.5.2.1.1.0 >/dev/null 2>&1; }
if answers; then
  exit 0
fi
/usr/sbin/snmpd -C -c "$here/station.conf" -M /dev/null -Lf "/tmp/ess-station-$port.log" -p "/tmp/ess-station-$port.pid" "udp:127.0.0.1:$port"
for _ in $(seq 1 50); do
  answers && exit 0
  sleep 0.2
done
echo "ESS station stand-in did not answer on 127.0.0.1:$port (see /tmp/ess-station-$port.log)" >&2
exit 1
