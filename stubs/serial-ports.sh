#!/usr/bin/env bash
# Stand-in for a second serial port that another program holds: /dev/ttyS1 as a serial port node
# with no UART behind it. Opening it fails as a busy port's open does, so SerialPortSet marks it
# "|使用中". The machine's /dev/ttyS0 is the port that opens. Needs root to make the node.
set -e
[ -e /dev/ttyS1 ] || mknod /dev/ttyS1 c 4 65
