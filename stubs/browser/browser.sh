#!/bin/sh
# Stands in for the user's web browser, the host that Process.Start(url) reaches
# through xdg-open (Mono's shell execute) when BROWSER names this script.
# It opens nothing: it appends each URL (or file) it is given, one a line, to the
# file named by MIMEVIA_BROWSER_LOG (default /tmp/mimevia-browser.log).
log="${MIMEVIA_BROWSER_LOG:-/tmp/mimevia-browser.log}"
for url in "$@"
do
	printf '%s\n' "$url" >> "$log"
done
exit 0
