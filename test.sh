#!/usr/bin/env bash
# ビルドしてテストを走らせ、"N passed, N failed" を出す
set -uo pipefail
cd "$(dirname "$0")"
dotnet build tests/SportsDriveRecorder.Tests -v q -nologo || exit 1
export MONO_IOMAP=all
rm -f results.xml
timeout -k 10 1500 xvfb-run -a -s '-screen 0 1280x800x24' mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe \
    tests/SportsDriveRecorder.Tests/bin/Debug/net48/SportsDriveRecorder.Tests.dll -parallel none -noappdomain -xml results.xml
rc=$?
[ -f results.xml ] || { echo "0 passed, 1 failed"; exit 1; }
python3 -c "import xml.etree.ElementTree as E;A=list(E.parse('results.xml').getroot().iter('assembly'));print('%d passed, %d failed'%(sum(int(a.get('passed')) for a in A),sum(int(a.get('failed'))+int(a.get('errors','0')) for a in A)))"
exit $rc
