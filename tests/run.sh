#!/bin/bash
# Builds everything (AlmeNia.slnx) and runs the xunit tests under Xvfb; prints "N passed, N failed".
set -u
cd "$(dirname "$0")/.."
dotnet build AlmeNia.slnx -nologo -v q || exit 1
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
cd tests/bin/Debug/net48 || exit 1
# The runner sits beside the tests, so that the program's Application.StartupPath is this folder.
cp "$packages"/xunit.runner.console/2.9.3/tools/net48/* .
rm -f results.xml
MONO_IOMAP=all xvfb-run -a -s "-screen 0 1280x1024x24" mono xunit.console.exe AlmeNia.Tests.dll -noshadow -noappdomain -xml results.xml &
runner=$!
# Mono may not end a process that has shown WinForms windows once the results are written; it
# is then stopped after a grace period, and the results file decides.
while kill -0 $runner 2>/dev/null; do
    if [ -s results.xml ]; then
        sleep 15
        pkill -9 -P $runner 2>/dev/null; kill -9 $runner 2>/dev/null
        break
    fi
    sleep 2
done
wait $runner 2>/dev/null
python3 - <<'PY'
import sys, xml.etree.ElementTree as ET
try:
    a = ET.parse('results.xml').getroot().find('assembly')
    failed = int(a.get('failed')) + int(a.get('errors'))
    print('%s passed, %d failed' % (a.get('passed'), failed))
    sys.exit(1 if failed or int(a.get('total')) == 0 else 0)
except Exception as e:
    print('0 passed, 1 failed (no results: %s)' % e)
    sys.exit(1)
PY
