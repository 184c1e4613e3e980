#!/usr/bin/env python3
"""Stand-in for a handheld inventory reader on a serial line: a Percon PT2000 or the base of a
Metrologic SP5500. Started as `reader.py MODEL PORT INVENTORY` (MODEL pt2000 or sp5500), it
keeps a socat pseudo-terminal pair whose near side is PORT (e.g. /dev/ttyUSB0) and plays the
reader on the far side each time a program opens PORT. INVENTORY is its own input: a store code
on the first line, then lines of UPC and count, sent as "!<store code>" and "<UPC> <count>"
lines ending in CR, a few lines per chunk.
PT2000: sends the chunks at once, the last ending in "'", each after the 0x06 acknowledging the
one before. SP5500 base: echoes the SI probe; after "Metrologic-Up" sends the chunks, each after
the "ACK" of the one before, then "OVER" until it gets "DONE"."""
import ctypes, os, signal, subprocess, sys, time

LINES_PER_CHUNK = 3


def chunks(inventory):
    with open(inventory) as f:
        rows = [line.rstrip('\r\n') for line in f if line.strip()]
    lines = ['!' + rows[0]] + rows[1:]
    return [''.join(l + '\r' for l in lines[i:i + LINES_PER_CHUNK]).encode('ascii')
            for i in range(0, len(lines), LINES_PER_CHUNK)]


class Line:
    """The far side of the serial line: socat's standard input and output."""
    def __init__(self, answers_probe):
        self.answers_probe = answers_probe
        self.pending = b''

    def send(self, data):
        os.write(1, data)

    def wait_for(self, token):
        """Reads until token has come; returns False when the program has closed the port."""
        while token not in self.pending:
            data = os.read(0, 256)
            if not data:
                return False
            if self.answers_probe and b'\x0f' in data:
                self.send(b'\x0f')  # the base answers a probe whatever it is doing
            self.pending += data
        self.pending = self.pending[self.pending.index(token) + len(token):]
        return True


def play(model, inventory):
    line = Line(model == 'sp5500')
    parts = chunks(inventory)
    if model == 'pt2000':
        time.sleep(1)  # the user presses send on the reader
        parts[-1] += b"'"
        for part in parts:
            line.send(part)
            if not line.wait_for(b'\x06'):
                return
    else:
        if not line.wait_for(b'Metrologic-Up\r'):
            return
        for part in parts:
            line.send(part)
            if not line.wait_for(b'ACK\r'):
                return
        line.send(b'OVER')
        line.wait_for(b'DONE\r')
    line.wait_for(b'never')  # stays until the program closes the port


def serve(model, port, inventory):
    """Keeps the pseudo-terminal pair: socat makes PORT, waits until it is opened, runs the
    reader on its far side, and ends when the program closes it; then a new pair is made."""
    libc = ctypes.CDLL(None)
    socat = None

    def stop(*_):
        if socat:
            socat.terminate()  # socat then removes PORT
        sys.exit(0)
    signal.signal(signal.SIGTERM, stop)
    while True:
        socat = subprocess.Popen(['socat', 'pty,link=%s,rawer,wait-slave' % port,
                                  'EXEC:%s %s %s %s' % (sys.executable, os.path.abspath(__file__), model, inventory)],
                                 preexec_fn=lambda: libc.prctl(1, signal.SIGTERM))  # ends with this process
        socat.wait()
        time.sleep(0.05)


if __name__ == '__main__':
    if len(sys.argv) == 4:
        serve(sys.argv[1], sys.argv[2], os.path.abspath(sys.argv[3]))
    else:
        play(sys.argv[1], sys.argv[2])
