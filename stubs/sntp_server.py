#!/usr/bin/env python3
"""Stand-in for the SNTP server that the Sntp plug-in asks (a public server that cannot be reached
here). It answers a client request (mode 3) with a server reply (mode 4, stratum 1, reference id
"LOCL"): originate = the request's transmit timestamp, receive and transmit = its clock plus an
offset. It runs in a network namespace of the project's own (stubs/setup.sh), as a server on another
host would, so port 123 of this machine stays free.

    python3 sntp_server.py ADDRESS PORT OFFSET_SECONDS
"""
import socket
import struct
import sys
import time

ADDRESS, PORT, OFFSET = sys.argv[1], int(sys.argv[2]), float(sys.argv[3])
NTP_UNIX_DIFFERENCE = 2208988800  # seconds from 1900-01-01 to 1970-01-01


def timestamp(seconds):
    whole = int(seconds)
    return struct.pack("!II", whole + NTP_UNIX_DIFFERENCE, int((seconds - whole) * 2 ** 32))


sock = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
sock.bind((ADDRESS, PORT))
while True:
    request, client = sock.recvfrom(1024)
    received = time.time() + OFFSET
    if len(request) < 48 or request[0] & 7 != 3:
        continue
    version = (request[0] >> 3) & 7
    reply = (bytes([(version << 3) | 4, 1, request[2], 0xec])  # LI 0, stratum 1, poll, precision 2^-20
             + struct.pack("!iI", 0, 0) + b"LOCL" + timestamp(received)
             + request[40:48] + timestamp(received) + timestamp(time.time() + OFFSET))
    sock.sendto(reply, client)
    sys.stderr.write("sntp_server.py: answered %s:%d\n" % client)
