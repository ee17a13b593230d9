#!/usr/bin/env python3
"""Stand-in for the power companies' demand-CSV servers and the version-check server.

The real servers can't be reached here. Started on a port of 127.0.0.1, this serves as the HTTP
proxy of a meter started with http_proxy=http://127.0.0.1:PORT: each request line then carries
the full URL, and the answer is the file stubs/data/HOST/PATH, or 404 where there is none.

    python3 stubs/server.py [PORT]    (8080 when no port is given)
"""
import http.server
import os
import sys
import urllib.parse

DATA = os.path.join(os.path.dirname(os.path.abspath(__file__)), "data")


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        url = urllib.parse.urlsplit(self.path)
        host = url.hostname or self.headers.get("Host", "").split(":")[0]
        path = os.path.join(DATA, host, url.path.lstrip("/"))
        if not os.path.isfile(path):
            self.send_error(404)
            return
        with open(path, "rb") as f:
            body = f.read()
        self.send_response(200)
        self.send_header("Content-Type", "text/csv; charset=Shift_JIS")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8080
    http.server.ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()
