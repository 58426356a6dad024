#!/bin/bash
# Installation unique : Mono et son WCF, puis le certificat https de localhost du bouchon stubs/AdrServer
set -e
cd "$(dirname "$0")"
if ! dpkg -s mono-devel libmono-system-servicemodel-web4.0-cil >/dev/null 2>&1; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mono-devel libmono-system-servicemodel-web4.0-cil
fi
if [ ! -f .certs/cert.pem ]; then
    mkdir -p .certs
    openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=localhost/OU=$(date +%s%N)" -addext subjectAltName=DNS:localhost \
        -keyout .certs/key.pem -out .certs/cert.pem
fi
cert-sync --user .certs/cert.pem
