#!/usr/bin/env bash
# Starts the SMTP stand-in (smtp_servidor.py) on 127.0.0.1: port 2525 (STARTTLS + AUTH, for
# EnviaMailSfe) and port 25 (plain, for Correo.EnviaCorreo). The messages land in
# $VELLELIO_CORREO/buzon (a Maildir); the self-signed certificate of 127.0.0.1 is made once in
# $VELLELIO_CORREO. The accepted user and password are the program's settings WC_MAIL_DE and
# WC_PASS_MAIL (decrypted), passed in VELLELIO_CORREO_USUARIO / VELLELIO_CORREO_CLAVE.
# Needs the Debian packages python3-aiosmtpd and openssl. Re-runnable; run as root (port 25).
set -e
DIR=$(cd "$(dirname "$0")" && pwd)
CARPETA="${VELLELIO_CORREO:-/tmp/vellelio-correo}"
USUARIO="${VELLELIO_CORREO_USUARIO:-facturacion@vellelio.local}"
CLAVE="${VELLELIO_CORREO_CLAVE:-}"
if (exec 3<>/dev/tcp/127.0.0.1/2525) 2>/dev/null; then exit 0; fi
if ! /usr/bin/python3 -c "import aiosmtpd" 2>/dev/null; then
    DEBIAN_FRONTEND=noninteractive apt-get install -y --no-install-recommends python3-aiosmtpd >/dev/null
fi
mkdir -p "$CARPETA/buzon/tmp" "$CARPETA/buzon/new" "$CARPETA/buzon/cur"
if [ ! -f "$CARPETA/certificado.pem" ]; then
    openssl req -x509 -newkey ec -pkeyopt ec_paramgen_curve:prime256v1 -nodes -days 3650 \
        -keyout "$CARPETA/clave.pem" -out "$CARPETA/certificado.pem" -subj "/CN=127.0.0.1" \
        -addext "subjectAltName=IP:127.0.0.1,DNS:localhost" 2>/dev/null
fi
# Mono programs of this user (the program's EnviaMailSfe on 2525) trust the certificate; Mono checks
# it by name, so the program's setting WC_HOST_SMPT is localhost.
cert-sync --user --quiet "$CARPETA/certificado.pem" >/dev/null
nohup /usr/bin/python3 "$DIR/smtp_servidor.py" --buzon "$CARPETA/buzon" --puerto 2525 --puerto-simple 25 \
    --certificado "$CARPETA/certificado.pem" --clave-privada "$CARPETA/clave.pem" \
    --usuario "$USUARIO" --clave "$CLAVE" >"$CARPETA/servidor.log" 2>&1 &
i=0
while ! (exec 3<>/dev/tcp/127.0.0.1/2525) 2>/dev/null && [ $i -lt 50 ]; do sleep 0.2; i=$((i + 1)); done
echo "correo 127.0.0.1:2525 y :25 -> $CARPETA/buzon"
