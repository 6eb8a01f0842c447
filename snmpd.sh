#!/usr/bin/env bash
# Starts Debian's snmpd on 127.0.0.1, on a free UDP port, as the SNMPv3 agent that the SNMP scan
# is tried against: user $SNMP_USER (lsuser) with MD5 authentication $SNMP_AUTH (lsauthpass1), no
# privacy. Config, pid, log and port go under run/snmpd/. Prints SNMP_AGENT_PORT=<port> for the
# service (stubs/SnmpSharpNet). "bash snmpd.sh stop" ends the snmpd that it started.
set -euo pipefail
cd "$(dirname "$0")"
dir=$PWD/run/snmpd
if [ "${1:-}" = stop ]; then
  [ -f "$dir/snmpd.pid" ] && kill "$(cat "$dir/snmpd.pid")" && rm -f "$dir/snmpd.pid"
  exit 0
fi
command -v snmpd >/dev/null || { apt-get update -q && DEBIAN_FRONTEND=noninteractive apt-get install -y -q snmpd; }
rm -rf "$dir/persist" && mkdir -p "$dir/persist"
port=$(python3 -c 'import socket; s = socket.socket(socket.AF_INET, socket.SOCK_DGRAM); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
cat > "$dir/snmpd.conf" <<EOF
agentAddress udp:127.0.0.1:$port
createUser ${SNMP_USER:-lsuser} MD5 "${SNMP_AUTH:-lsauthpass1}"
rouser ${SNMP_USER:-lsuser} auth
EOF
SNMP_PERSISTENT_DIR="$dir/persist" snmpd -Lf "$dir/snmpd.log" -C -c "$dir/snmpd.conf" -p "$dir/snmpd.pid" -M /usr/share/snmp/mibs -m ""
echo "$port" > "$dir/port"
echo "SNMP_AGENT_PORT=$port"
