#!/usr/bin/env python3
# Stand-in for the mail server VelleLio sends its mail through (SMTP): the invoice mail of
# Funciones.EnviaMailSfe (always SSL: STARTTLS, then AUTH with the sender and its password, on the
# port of the setting WC_MAIL_PUERTO) and the plain mail of Correo.EnviaCorreo (port 25, fixed in
# the code, no TLS, no AUTH). Built on Debian's python3-aiosmtpd; every message received is kept,
# whole, as one file in the Maildir named by --buzon (its new/ folder).
import argparse
import ssl
import time

from aiosmtpd.controller import Controller
from aiosmtpd.handlers import Mailbox
from aiosmtpd.smtp import AuthResult, LoginPassword


def main():
    p = argparse.ArgumentParser(description=__doc__)
    p.add_argument('--buzon', required=True, help='Maildir where the messages are kept')
    p.add_argument('--puerto', type=int, default=2525, help='port with STARTTLS and AUTH')
    p.add_argument('--puerto-simple', type=int, default=25, help='port without TLS or AUTH')
    p.add_argument('--certificado', required=True, help='PEM certificate for STARTTLS')
    p.add_argument('--clave-privada', required=True, help='PEM key of the certificate')
    p.add_argument('--usuario', required=True, help='the one user AUTH accepts')
    p.add_argument('--clave', default='', help='its password')
    a = p.parse_args()

    def autenticar(servidor, sesion, sobre, mecanismo, datos):
        ok = (isinstance(datos, LoginPassword)
              and datos.login.decode() == a.usuario and datos.password.decode() == a.clave)
        return AuthResult(success=ok, handled=False)

    tls = ssl.create_default_context(ssl.Purpose.CLIENT_AUTH)
    tls.load_cert_chain(a.certificado, a.clave_privada)
    # Mono's SmtpClient starts TLS with SslProtocols.Default (TLS 1.0), which OpenSSL 3 refuses
    # at its default security level.
    tls.minimum_version = ssl.TLSVersion.TLSv1
    tls.set_ciphers('DEFAULT:@SECLEVEL=0')

    seguro = Controller(Mailbox(a.buzon), hostname='127.0.0.1', port=a.puerto, tls_context=tls,
                        require_starttls=True, authenticator=autenticar, auth_required=True)
    simple = Controller(Mailbox(a.buzon), hostname='127.0.0.1', port=a.puerto_simple)
    seguro.start()
    simple.start()
    while True:
        time.sleep(3600)


if __name__ == '__main__':
    main()
