"""Stand-in for the download server: lays out Release/rennerio/rennerio_Release.zip (zipped now
from stubs/payload), Environment/NDP452-KB2901907-x86-x64.exe and vc_redist.x86.exe (both
stubs/bin/RuntimeSetup.exe, built by stubs/build.sh),
and Environment/ctnca.cer (the Certum Trusted Network CA, DER, from the system's CA store), then
serves the folder on 127.0.0.1 with http.server.

Usage: python3 stubs/server.py PORT [FOLDER]   (FOLDER: a new temporary folder by default)"""
import functools, http.server, os, shutil, ssl, sys, tempfile, zipfile

here = os.path.dirname(os.path.abspath(__file__))
port = int(sys.argv[1])
root = sys.argv[2] if len(sys.argv) > 2 else tempfile.mkdtemp()
os.makedirs(os.path.join(root, "Release", "rennerio"), exist_ok=True)
os.makedirs(os.path.join(root, "Environment"), exist_ok=True)

payload = os.path.join(here, "payload")
with zipfile.ZipFile(os.path.join(root, "Release", "rennerio", "rennerio_Release.zip"), "w", zipfile.ZIP_DEFLATED) as pack:
    for folder, dirs, files in os.walk(payload):
        for name in sorted(dirs) + sorted(files):
            path = os.path.join(folder, name)
            pack.write(path, os.path.relpath(path, payload))

for name in ("NDP452-KB2901907-x86-x64.exe", "vc_redist.x86.exe"):
    shutil.copy(os.path.join(here, "bin", "RuntimeSetup.exe"), os.path.join(root, "Environment", name))
with open("/etc/ssl/certs/Certum_Trusted_Network_CA.pem") as pem, open(os.path.join(root, "Environment", "ctnca.cer"), "wb") as der:
    der.write(ssl.PEM_cert_to_DER_cert(pem.read()))

handler = functools.partial(http.server.SimpleHTTPRequestHandler, directory=root)
server = http.server.ThreadingHTTPServer(("127.0.0.1", port), handler)
print("serving", root, "on 127.0.0.1:%d" % port, flush=True)
server.serve_forever()
