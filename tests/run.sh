#!/bin/bash
# Builds everything (AlmeNia.slnx) and runs the xunit tests under Xvfb; prints "N passed, N failed".
set -u
cd "$(dirname "$0")/.."
dotnet build AlmeNia.slnx -nologo -v q || exit 1
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
cd tests/bin/Debug/net48 || exit 1
rm -f results.xml
MONO_IOMAP=all xvfb-run -a -s "-screen 0 1280x1024x24" mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" AlmeNia.Tests.dll -noshadow -xml results.xml
status=$?
python3 - <<'PY'
import xml.etree.ElementTree as ET
try:
    a = ET.parse('results.xml').getroot().find('assembly')
    print('%s passed, %s failed' % (a.get('passed'), int(a.get('failed')) + int(a.get('errors'))))
except Exception as e:
    print('0 passed, 1 failed (no results: %s)' % e)
PY
exit $status
