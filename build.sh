#!/bin/bash
# Builds MimeVia, its stand-ins in stubs/ and its tests, then runs the tests under Xvfb.
set -eo pipefail
cd "$(dirname "$0")"
dotnet build tests/MimeVia.Tests/MimeVia.Tests.csproj -nologo -v q
cd tests/MimeVia.Tests/bin/Debug/net48
rm -f results.xml
run_tests() {
	# each run keeps the program's registry (HKLM\Software\MimeVia) in a fresh folder of its own, and has its own home:
	# Mono's file dialog opens at ~/Desktop (or the last folder kept in ~/.mono) and refuses a folder that does not exist
	export MONO_REGISTRY_PATH="$(mktemp -d)"
	export HOME="$(mktemp -d)"
	mkdir -p "$HOME/Desktop"
	status=0
	xvfb-run -a -s "-screen 0 1280x1024x24" mono xunit.console.exe MimeVia.Tests.dll -parallel none -noshadow -xml results.xml || status=$?
}
run_tests
# libgdiplus may crash natively (Mono's GDI+ with the program's drawing thread): then the run leaves no results; run again, twice at most
for attempt in 2 3; do
	[ -f results.xml ] && break
	echo "the test run ended without results (status $status): running the tests again"
	run_tests
done
python3 - <<'PY'
import xml.etree.ElementTree as ET
a = ET.parse("results.xml").getroot().find("assembly")
print("%s passed, %s failed" % (a.get("passed"), int(a.get("failed")) + int(a.get("errors"))))
PY
exit $status
