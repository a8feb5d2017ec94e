#!/usr/bin/env python3
# Stand-in for the SMS gateway that garvozaConnection.sendMsgDudu calls (the smsGateway setting in
# App.config). It answers GET /smsapi/send_sms on localhost and prints each SMS it takes; it sends
# nothing. Usage: python3 stubs/sms-gateway.py [port]   (port 8090 when none is given)
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs, urlsplit


class Gateway(BaseHTTPRequestHandler):
    def answer(self, status, text):
        body = (text + "\n").encode()
        self.send_response(status)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_GET(self):
        url = urlsplit(self.path)
        if url.path != "/smsapi/send_sms":
            return self.answer(404, "unknown path")
        query = parse_qs(url.query)
        authkey = query.get("authkey", [""])[0]
        sender = query.get("sender", [""])[0]
        message = query.get("message", [""])[0]
        mobiles = [m.strip() for m in query.get("mobiles", [""])[0].split(",") if m.strip()]
        if not mobiles or not message:
            return self.answer(400, "mobiles and message are required")
        for mobile in mobiles:
            print(f"SMS to {mobile} from {sender} (key {authkey}): {message}", flush=True)
        self.answer(200, f"accepted {len(mobiles)} number(s)")


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8090
    print(f"SMS gateway stand-in on http://localhost:{port}/smsapi/send_sms", flush=True)
    HTTPServer(("localhost", port), Gateway).serve_forever()
