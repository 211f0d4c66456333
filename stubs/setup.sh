# Builds and starts the stand-ins that Cherry needs on this machine (see README); sourced by
# run.sh and test.sh, as root. The servers stop when the shell that sourced this exits.
stubs=$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)

: "${CHERRY_JSONP_PORT:=8123}"          # JSONP stand-in on 127.0.0.1
: "${CHERRY_JSONP_SLOW_PORT:=8124}"     # the same, answering after CHERRY_SLOW_DELAY seconds
: "${CHERRY_SLOW_DELAY:=0.7}"
: "${CHERRY_JSONP_TLS_PORT:=8125}"      # the same over https, certificate for 127.0.0.1
: "${CHERRY_OFFSET:=0.5}"               # seconds the stand-ins' clocks are ahead of this one
: "${CHERRY_NETNS:=cherry}"             # network namespace of the SNTP stand-in
: "${CHERRY_NTP_HOST:=10.77.0.2}"       # its address there; this side is CHERRY_NTP_LOCAL
: "${CHERRY_NTP_LOCAL:=10.77.0.1}"
export CHERRY_JSONP_PORT CHERRY_JSONP_SLOW_PORT CHERRY_JSONP_TLS_PORT CHERRY_NTP_HOST  # read by the tests

gcc -shared -fPIC -o "$stubs/native/libkernel32.so" "$stubs/native/kernel32.c"
gcc -shared -fPIC -o "$stubs/native/libshell32.so" "$stubs/native/shell32.c"

# A local CA and its certificate for 127.0.0.1, for the https stand-in. Mono trusts the CA only in
# the user store under $tls (XDG_CONFIG_HOME, exported below), not the machine's.
tls="$stubs/tls"
if [ ! -f "$tls/server.crt" ]; then
    mkdir -p "$tls"
    openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=Cherry stand-in CA" \
        -addext "basicConstraints=critical,CA:TRUE" -keyout "$tls/ca.key" -out "$tls/ca.crt" 2>/dev/null
    openssl req -newkey rsa:2048 -nodes -subj "/CN=127.0.0.1" \
        -keyout "$tls/server.key" -out "$tls/server.csr" 2>/dev/null
    openssl x509 -req -days 3650 -in "$tls/server.csr" -CA "$tls/ca.crt" -CAkey "$tls/ca.key" \
        -CAcreateserial -extfile <(echo "subjectAltName=IP:127.0.0.1") -out "$tls/server.crt" 2>/dev/null
    XDG_CONFIG_HOME="$tls" cert-sync --quiet --user "$tls/ca.crt"
fi

if ! ip netns list | grep -qw "$CHERRY_NETNS"; then
    ip netns add "$CHERRY_NETNS"
    ip link add "$CHERRY_NETNS-host" type veth peer name "$CHERRY_NETNS-ntp" netns "$CHERRY_NETNS"
    ip addr add "$CHERRY_NTP_LOCAL/30" dev "$CHERRY_NETNS-host"
    ip link set "$CHERRY_NETNS-host" up
    ip -n "$CHERRY_NETNS" addr add "$CHERRY_NTP_HOST/30" dev "$CHERRY_NETNS-ntp"
    ip -n "$CHERRY_NETNS" link set "$CHERRY_NETNS-ntp" up
fi

stand_ins=()
python3 "$stubs/jsonp_server.py" "$CHERRY_JSONP_PORT" "$CHERRY_OFFSET" & stand_ins+=($!)
python3 "$stubs/jsonp_server.py" "$CHERRY_JSONP_SLOW_PORT" "$CHERRY_OFFSET" "$CHERRY_SLOW_DELAY" & stand_ins+=($!)
python3 "$stubs/jsonp_server.py" "$CHERRY_JSONP_TLS_PORT" "$CHERRY_OFFSET" 0 "$tls/server.crt" "$tls/server.key" & stand_ins+=($!)
ip netns exec "$CHERRY_NETNS" python3 "$stubs/sntp_server.py" "$CHERRY_NTP_HOST" 123 "$CHERRY_OFFSET" & stand_ins+=($!)
trap 'kill "${stand_ins[@]}" 2>/dev/null' EXIT

# kernel32.dll is mapped to the runtime itself, so SetLocalTime comes in with LD_PRELOAD;
# shell32.dll is looked up as libshell32.so.
export LD_PRELOAD="$stubs/native/libkernel32.so${LD_PRELOAD:+:$LD_PRELOAD}"
export LD_LIBRARY_PATH="$stubs/native${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
export XDG_CONFIG_HOME="$tls"
