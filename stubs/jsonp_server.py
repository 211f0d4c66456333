#!/usr/bin/env python3
"""Stand-in for the JSONP time service that the Jsonp plug-in asks (a public server that cannot be
reached here). It answers GET <path>?<seconds> with jsont({...}): the seconds from the query echoed
as "it", its own clock plus an offset as "st". A request line holding an absolute URL is answered
the same way, so it also serves as the plug-in's HTTP proxy. Each request is logged on standard
error with its User-Agent. Given a certificate and its key, it speaks https instead of http.

    python3 jsonp_server.py PORT OFFSET_SECONDS [DELAY_SECONDS [CERT_FILE KEY_FILE]]
"""
import http.server
import ssl
import sys
import time
import urllib.parse

PORT = int(sys.argv[1])
OFFSET = float(sys.argv[2])
DELAY = float(sys.argv[3]) if len(sys.argv) > 3 else 0.0


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        query = urllib.parse.urlsplit(self.path).query
        try:
            sent = float(query)
        except ValueError:
            self.send_error(400, "the query must be the client's send time in seconds")
            return
        time.sleep(DELAY)
        body = ('jsont({"id": "jsonp_server.py", "it": %.3f, "st": %.3f, "leap": 37, "next": 0})\n'
                % (sent, time.time() + OFFSET)).encode()
        self.send_response(200)
        self.send_header("Content-Type", "text/javascript")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, format, *args):
        sys.stderr.write("jsonp_server.py:%d: %s [User-Agent: %s]\n"
                         % (PORT, format % args, self.headers.get("User-Agent", "")))


server = http.server.ThreadingHTTPServer(("127.0.0.1", PORT), Handler)
if len(sys.argv) > 5:
    context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    context.load_cert_chain(sys.argv[4], sys.argv[5])
    server.socket = context.wrap_socket(server.socket, server_side=True)
server.serve_forever()
