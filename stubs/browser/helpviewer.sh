#!/bin/sh
# Stands in for the help viewer, the host that Mono's System.Windows.Forms Help.ShowHelp
# hands the help file ({StartupPath}/pfl.hlp) to when MONO_HELP_VIEWER names this script.
# It shows nothing: it appends the file (and any further arguments) it is given,
# one call a line, to the file named by MIMEVIA_HELP_LOG (default /tmp/mimevia-help.log).
log="${MIMEVIA_HELP_LOG:-/tmp/mimevia-help.log}"
printf '%s\n' "$*" >> "$log"
exit 0
