#!/bin/bash
# Starts MimeVia as a user does: builds it, starts the order-host stand-in on 127.0.0.1:8642,
# points the browser and help viewer at their stand-ins, and runs the program (under Xvfb when there is no display).
set -eo pipefail
cd "$(dirname "$0")"
root="$(pwd)"
dotnet build src/MimeVia.csproj -nologo -v q
mkdir -p "${MIMEVIA_STORE:=/tmp/mimevia-orderhost}"
python3 stubs/orderhost/orderhost.py 8642 "$MIMEVIA_STORE" >"$MIMEVIA_STORE/server.log" 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
# Mono's file dialog opens at ~/Desktop and refuses to open or save while that folder is missing
mkdir -p "$HOME/Desktop"
export BROWSER="$root/stubs/browser/browser.sh"
export MONO_HELP_VIEWER="$root/stubs/browser/helpviewer.sh"
cd src/bin/Debug/net48
if [ -n "$DISPLAY" ]; then
	mono MimeVia.exe "$@"
else
	xvfb-run -a -s "-screen 0 1280x1024x24" mono MimeVia.exe "$@"
fi
