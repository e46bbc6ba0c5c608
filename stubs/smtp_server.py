#!/usr/bin/python3
# SMTP server for trying and testing DataUnit's mail, built on Debian's python3-aiosmtpd.
# It offers AUTH (LOGIN and PLAIN) without TLS for one user and password, and keeps each
# message it receives as a file in a Maildir folder, with X-RcptTo naming every recipient.
# Usage: smtp_server.py PORT USER PASSWORD FOLDER
import sys, time
from aiosmtpd.controller import Controller
from aiosmtpd.handlers import Mailbox
from aiosmtpd.smtp import AuthResult

port, user, password, folder = sys.argv[1:5]


def authenticator(server, session, envelope, mechanism, auth_data):
    ok = (auth_data.login.decode(), auth_data.password.decode()) == (user, password)
    return AuthResult(success=ok, handled=False)


controller = Controller(Mailbox(folder), hostname='localhost', port=int(port),
                        authenticator=authenticator, auth_require_tls=False)
controller.start()
while True:
    time.sleep(3600)
