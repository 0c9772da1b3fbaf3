#!/usr/bin/env python3
"""Stand-in for the maker's online backup web service (ASMX, namespace http://tempuri.org/) that the proxy
TORVORIX.Business.TORVORIXOnlineBackupService.Service1 calls; not the real thing. SOAP 1.1 document/literal:
RestoreData(license, productKey, fileName) answers the bytes of the file of that name kept in the folder,
or no result when there is none; BackupData(license, productKey, fileName, data) stores data under that name.
Usage: python3 backup_service.py <port> [<folder>]   (folder: default the one this script is in)"""
import base64, os, sys, xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

NS = 'http://tempuri.org/'
FOLDER = os.path.abspath(sys.argv[2] if len(sys.argv) > 2 else os.path.dirname(__file__))


def envelope(body):
    return ('<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="http://schemas.xmlsoap.org/soap/envelope/">'
            '<soap:Body>%s</soap:Body></soap:Envelope>' % body).encode('utf-8')


class Handler(BaseHTTPRequestHandler):
    protocol_version = 'HTTP/1.1'

    def do_POST(self):
        request = ET.fromstring(self.rfile.read(int(self.headers.get('Content-Length', 0))))
        call = request.find('{http://schemas.xmlsoap.org/soap/envelope/}Body')[0]
        method = call.tag.replace('{%s}' % NS, '')
        args = {c.tag.replace('{%s}' % NS, ''): c.text or '' for c in call}
        path = os.path.join(FOLDER, os.path.basename(args.get('fileName', '')))
        status = 200
        if method == 'RestoreData':
            result = ''
            if os.path.isfile(path):
                with open(path, 'rb') as f:
                    result = '<RestoreDataResult>%s</RestoreDataResult>' % base64.b64encode(f.read()).decode()
            body = envelope('<RestoreDataResponse xmlns="%s">%s</RestoreDataResponse>' % (NS, result))
        elif method == 'BackupData' and os.path.basename(path):
            with open(path, 'wb') as f:
                f.write(base64.b64decode(args.get('data', '')))
            body = envelope('<BackupDataResponse xmlns="%s"><BackupDataResult>true</BackupDataResult></BackupDataResponse>' % NS)
        else:
            status = 500
            body = envelope('<soap:Fault><faultcode>soap:Client</faultcode><faultstring>Unknown call %s</faultstring></soap:Fault>' % method)
        self.send_response(status)
        self.send_header('Content-Type', 'text/xml; charset=utf-8')
        self.send_header('Content-Length', str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == '__main__':
    ThreadingHTTPServer(('127.0.0.1', int(sys.argv[1])), Handler).serve_forever()
