#!/usr/bin/env bash
# Builds the stand-ins with mono's mcs and gcc: the package's programs into stubs/payload, the
# registration tool, the runtime installers' stand-in and libshell32.so into stubs/bin.
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p bin
mcs -nologo -codepage:utf8 -target:winexe -r:System.Windows.Forms -r:System.Drawing -out:payload/LansaTix.exe LansaTix.cs
mcs -nologo -codepage:utf8 -target:winexe -r:System.Windows.Forms -out:payload/卸载.exe Uninstall.cs
mcs -nologo -codepage:utf8 -target:library -out:payload/LansaTix.SW.dll LansaTix.SW.cs
mcs -nologo -codepage:utf8 -out:bin/RegAsm.exe RegAsm.cs
mcs -nologo -codepage:utf8 -out:bin/RuntimeSetup.exe RuntimeSetup.cs
gcc -shared -fPIC -o bin/libshell32.so shell32.c
