# SMTP server for the transport tests (Debian package python3-aiosmtpd): stores every accepted
# message in the maildir given as the first argument and offers AUTH PLAIN/LOGIN without TLS for
# the test user (tester/secret); mail is also accepted without AUTH.
# usage: python3 smtp-server.py <maildir> <port>
import sys
import time
from aiosmtpd.controller import Controller
from aiosmtpd.handlers import Mailbox
from aiosmtpd.smtp import AuthResult, LoginPassword


def authenticate(server, session, envelope, mechanism, auth_data):
    if isinstance(auth_data, LoginPassword) and auth_data.login == b"tester" and auth_data.password == b"secret":
        return AuthResult(success=True)
    return AuthResult(success=False, handled=False)


controller = Controller(Mailbox(sys.argv[1]), hostname="127.0.0.1", port=int(sys.argv[2]),
                        authenticator=authenticate, auth_require_tls=False)
controller.start()
try:
    while True:
        time.sleep(3600)
finally:
    controller.stop()
