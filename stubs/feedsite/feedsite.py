#!/usr/bin/env python3
"""Stand-in for the BrariRio feed site (http://www.braririo.com/rss/<Key>.xml), which can't be had here.

An HTTP server on 127.0.0.1 that answers GET with the file under a folder (this one by default)
that the request's path names, in the absolute form a proxy receives
(GET http://www.braririo.com/rss/Audi.xml) and in the plain form (GET /rss/Audi.xml); 404 for a
file that isn't there. The program reaches it through http_proxy, which Mono's WebClient honours.
Prints "port N" once it listens; --port 0 takes a free port.
"""
import argparse
import os
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit


class FeedHandler(BaseHTTPRequestHandler):
    def do_GET(self):
        file_path = os.path.join(self.server.folder, urlsplit(self.path).path.lstrip("/"))
        if not os.path.isfile(file_path):
            self.send_error(404)
            return
        with open(file_path, "rb") as f:
            data = f.read()
        self.send_response(200)
        self.send_header("Content-Type", "text/xml")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


def main():
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument("--port", type=int, default=8080)
    parser.add_argument("--folder", default=os.path.dirname(os.path.abspath(__file__)))
    args = parser.parse_args()
    server = ThreadingHTTPServer(("127.0.0.1", args.port), FeedHandler)
    server.folder = args.folder
    print("port", server.server_address[1], flush=True)
    server.serve_forever()


if __name__ == "__main__":
    sys.exit(main())
