#!/usr/bin/env python3
"""Fixpoint of the build: compile src/**/*.cs, leave out each file with an error, repeat until it builds.
Writes the generated ItemGroup (Label="NotYetBuilt") of src/Game.csproj; the manual one (Label="Duplicates") is kept.
Usage: fixpoint.py [REPO] [--dry]"""
import os, re, shlex, subprocess, sys, glob, time
repo = os.path.abspath(next((a for a in sys.argv[1:] if not a.startswith('--')), '.'))
dry = '--dry' in sys.argv
src = os.path.join(repo, 'src')
proj = os.path.join(src, 'Game.csproj')
text = open(proj).read()
def group(label):
    m = re.search(r'<ItemGroup Label="%s"[^>]*>(.*?)</ItemGroup>' % label, text, re.S)
    return m
manual = set(re.findall(r'<Compile Remove="([^"]+)"', group('Duplicates').group(1))) if group('Duplicates') else set()
before = set(re.findall(r'<Compile Remove="([^"]+)"', group('NotYetBuilt').group(1)))
out = subprocess.run(['dotnet', 'build', proj, '-v:n', '-p:BuildAll=true', '--no-incremental'], capture_output=True, text=True, cwd=repo).stdout
cmd = None
for line in out.splitlines():
    if 'Roslyn/bincore/csc ' in line and '/out:' in line and 'Game.dll' in line:
        cmd = line.strip()
if not cmd:
    print(out[-5000:]); sys.exit('no csc command found (does a stub project fail to build?)')
toks = shlex.split(cmd)
opts = [t for t in toks[1:] if not t.endswith('.cs') and not t.startswith('/out:') and not t.startswith('/refout:')]
opts = [t for t in opts if not t.startswith('/errorreport')]
extra = [t for t in toks[1:] if t.endswith('.cs') and not os.path.abspath(os.path.join(src, t)).startswith(src + '/')]
allfiles = sorted(os.path.relpath(f, src) for f in glob.glob(src + '/**/*.cs', recursive=True) if '/obj/' not in f and '/bin/' not in f)
cur = [f for f in allfiles if f not in manual]
reasons = {}
rsp = '/tmp/fixpoint_%d.rsp' % os.getpid()
err_re = re.compile(r'^(.*?\.cs)\((\d+),(\d+)\): error (CS\d+): (.*)$')
it = 0
while True:
    it += 1
    with open(rsp, 'w') as f:
        for o in opts: f.write('"%s"\n' % o if ' ' in o else o + '\n')
        f.write('/out:/tmp/fixpoint_%d.dll\n' % os.getpid())
        for e in extra: f.write('"%s"\n' % e)
        for c in cur: f.write('"%s"\n' % os.path.join(src, c))
    t = time.time()
    r = subprocess.run(['dotnet', toks[0] + '.dll', '@' + rsp], capture_output=True, text=True, cwd=src)
    bad = {}
    other = []
    for line in r.stdout.splitlines():
        m = err_re.match(line.strip())
        if m:
            p = os.path.abspath(os.path.join(src, m.group(1)))
            if p.startswith(src + '/'):
                rel = os.path.relpath(p, src)
                bad.setdefault(rel, '%s: %s' % (m.group(4), m.group(5)))
            else:
                other.append(line)
        elif ': error ' in line:
            other.append(line)
    print('round %d: %d files, %d with errors (%.0fs)' % (it, len(cur), len(bad), time.time() - t), file=sys.stderr)
    if (other and not bad) or (r.returncode and not bad):
        print(r.stdout[-3000:])
        print('\n'.join(other[:30])); sys.exit('errors outside src')
    if not bad:
        break
    reasons.update(bad)
    cur = [c for c in cur if c not in bad]
excluded = sorted(set(allfiles) - set(cur) - manual)
back = sorted(set(excluded) - before)
if back and before:
    print('NOTE: these compiled before and are out now:', *back[:50], sep='\n  ', file=sys.stderr)
print('in build: %d, left out: %d (+%d manual)' % (len(cur), len(excluded), len(manual)), file=sys.stderr)
if not dry:
    def esc(s): return s.replace('--', '- -').replace('&', '&amp;').replace('<', '&lt;').replace('>', '&gt;')
    body = ''.join('    <Compile Remove="%s" /><!-- %s -->\n' % (f, esc(reasons[f][:160])) for f in excluded)
    m = group('NotYetBuilt')
    text = text[:m.start(1)] + '\n' + body + '  ' + text[m.end(1):]
    open(proj, 'w').write(text)
