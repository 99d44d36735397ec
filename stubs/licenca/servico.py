#!/usr/bin/env python3
"""Stand-in for the licence service: reads each POSTed licence request and always refuses it with a
RetornoLicenca whose id is not 1. Usage: servico.py [port] (default 8083), bound to 127.0.0.1."""
import json
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer


class Servico(BaseHTTPRequestHandler):
    def do_POST(self):
        pedido = json.loads(self.rfile.read(int(self.headers.get("Content-Length", 0))) or b"{}")
        resposta = json.dumps({
            "id": 0,
            "mensagem": "Licença recusada",
            "detalhamento": "PDV {0}: serviço de licença de teste não concede licenças".format(
                (pedido.get("pdv") or {}).get("id")),
            "licenca": None,
        }).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(resposta)))
        self.end_headers()
        self.wfile.write(resposta)


HTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 8083), Servico).serve_forever()
