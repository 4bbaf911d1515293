#!/usr/bin/env bash
# Builds and starts the site with its stand-ins (start.sh), tries each job over HTTP
# as the portal's pages and users do, then stops what it started.
cd "$(dirname "$0")/.."
SITE=http://127.0.0.1:8080
setsid ./start.sh >/dev/null 2>&1 &
PID=$!
trap 'kill -- -$PID 2>/dev/null' EXIT
for i in $(seq 180); do
    kill -0 $PID 2>/dev/null || { echo "start.sh failed"; cat run/build.log; exit 1; }
    curl -sf -o /dev/null $SITE/VelneTraCZ.aspx && break
    sleep 1
done
passed=0 failed=0
check() { # name, actual, expected part of it
    if [[ "$2" == *"$3"* ]]; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL: $1: '$3' not in: ${2:0:300}"; fi
}

# 1. Landing redirect, to pages shown in the master page's layout
for host in www.velnetra.example sk.service.example; do
    page=$(curl -sL -H "Host: $host" -w '%{url_effective}' $SITE/Default.aspx)
    [ $host = sk.service.example ] && target=OrangeSK || target=VelneTraCZ
    check "Default.aspx for $host" "$page" "$SITE/$target.aspx"
    check "$target.aspx layout" "$page" 'id="ctl00_NavigationMenu"'
done

echo "$passed passed, $failed failed"
[ $failed = 0 ]
