#!/usr/bin/python3
# SMTP server for trying and testing DataUnit's mail, built on Debian's python3-aiosmtpd.
# It offers STARTTLS with the given certificate and, once the connection is encrypted, AUTH
# (LOGIN and PLAIN) for one user and password, and keeps each message it receives as a file in
# a Maildir folder, with X-RcptTo naming every recipient.
# Usage: smtp_server.py PORT USER PASSWORD FOLDER CERT KEY
import ssl, sys, time
from aiosmtpd.controller import Controller
from aiosmtpd.handlers import Mailbox
from aiosmtpd.smtp import AuthResult

port, user, password, folder, cert, key = sys.argv[1:7]
tls = ssl.create_default_context(ssl.Purpose.CLIENT_AUTH)
tls.load_cert_chain(cert, key)
# Mono's SmtpClient offers only TLS 1.0, which OpenSSL refuses unless asked for.
tls.minimum_version = ssl.TLSVersion.TLSv1
tls.set_ciphers('DEFAULT:@SECLEVEL=0')


def authenticator(server, session, envelope, mechanism, auth_data):
    ok = (auth_data.login.decode(), auth_data.password.decode()) == (user, password)
    return AuthResult(success=ok, handled=False)


controller = Controller(Mailbox(folder), hostname='localhost', port=int(port),
                        authenticator=authenticator, tls_context=tls)
controller.start()
while True:
    time.sleep(3600)
