#!/bin/bash
# Starts (or stops) the local servers the transport tests talk to, all on 127.0.0.1:
#   POP3  dovecot (Debian package dovecot-pop3d)        port $VELNELIN_TEST_POP3_PORT (11110)
#   SMTP  smtp-server.py on aiosmtpd (Debian package python3-aiosmtpd, AUTH for the test user)
#                                                       port $VELNELIN_TEST_SMTP_PORT (10025)
#   HTTP  python3 -m http.server serving the RSS feeds  port $VELNELIN_TEST_HTTP_PORT (18080)
# Everything lives under $VELNELIN_TEST_SERVERS (/tmp/velnelin-test-servers):
#   mail/<user>/Maildir  the POP3 mailboxes (user "tester", password "secret")
#   smtp/                a maildir receiving every message aiosmtpd accepts
#   www/                 the files the HTTP server serves
# Usage: transport-servers.sh start|stop
set -e
DIR=${VELNELIN_TEST_SERVERS:-/tmp/velnelin-test-servers}
POP3_PORT=${VELNELIN_TEST_POP3_PORT:-11110}
SMTP_PORT=${VELNELIN_TEST_SMTP_PORT:-10025}
HTTP_PORT=${VELNELIN_TEST_HTTP_PORT:-18080}
PY=/usr/bin/python3
# dovecot serves the mailbox as nobody when started by root, else as the user who starts it
if [ "$(id -u)" = 0 ]; then MAIL_UID=65534; MAIL_GID=65534; RUN_AS=""
else MAIL_UID=$(id -u); MAIL_GID=$(id -g); RUN_AS="default_login_user = $(id -un)
default_internal_user = $(id -un)
default_internal_group = $(id -gn)"; fi

wait_port() {
	for i in $(seq 1 50); do
		if (echo > /dev/tcp/127.0.0.1/$1) 2>/dev/null; then return 0; fi
		sleep 0.1
	done
	echo "port $1 did not open" >&2
	return 1
}

stop() {
	for name in dovecot smtp http; do
		if [ -f "$DIR/$name.pid" ]; then
			kill "$(cat "$DIR/$name.pid")" 2>/dev/null || true
			rm -f "$DIR/$name.pid"
		fi
	done
}

start() {
	stop
	mkdir -p "$DIR/run" "$DIR/mail/tester/Maildir/new" "$DIR/mail/tester/Maildir/cur" "$DIR/mail/tester/Maildir/tmp" "$DIR/smtp/new" "$DIR/smtp/cur" "$DIR/smtp/tmp" "$DIR/www"
	chmod -R a+rwX "$DIR/mail" 2>/dev/null || true
	echo "tester:{PLAIN}secret:$MAIL_UID:$MAIL_GID::$DIR/mail/tester" > "$DIR/users"
	cat > "$DIR/dovecot.conf" <<CONF
protocols = pop3
listen = 127.0.0.1
base_dir = $DIR/run
state_dir = $DIR/run
log_path = $DIR/dovecot.log
ssl = no
disable_plaintext_auth = no
# failed logins are part of the tests: no delay, no penalty for this machine
auth_failure_delay = 0
login_trusted_networks = 127.0.0.0/8
auth_mechanisms = plain login
mail_location = maildir:~/Maildir
first_valid_uid = $MAIL_UID
$RUN_AS
pop3_uidl_format = %g
passdb {
  driver = passwd-file
  args = $DIR/users
}
userdb {
  driver = passwd-file
  args = $DIR/users
}
service pop3-login {
  chroot =
  inet_listener pop3 {
    address = 127.0.0.1
    port = $POP3_PORT
  }
}
service anvil {
  chroot =
}
CONF
	/usr/sbin/dovecot -c "$DIR/dovecot.conf" -F > "$DIR/dovecot.out" 2>&1 &
	echo $! > "$DIR/dovecot.pid"
	$PY "$(dirname "$0")/smtp-server.py" "$DIR/smtp" $SMTP_PORT > "$DIR/smtp.out" 2>&1 &
	echo $! > "$DIR/smtp.pid"
	(cd "$DIR/www" && exec $PY -m http.server $HTTP_PORT --bind 127.0.0.1) > "$DIR/http.out" 2>&1 &
	echo $! > "$DIR/http.pid"
	wait_port $POP3_PORT
	wait_port $SMTP_PORT
	wait_port $HTTP_PORT
}

case "$1" in
	start) start ;;
	stop) stop ;;
	*) echo "usage: $0 start|stop" >&2; exit 2 ;;
esac
