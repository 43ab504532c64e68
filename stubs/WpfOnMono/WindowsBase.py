# Stand-in for a part of WPF's WindowsBase under Mono (test runs only): Mono's WindowsBase leaves Freezable.Freeze()
# unimplemented (it throws), and the program freezes the brushes it keeps; this writes a copy of Mono's assembly, same
# name and key, in which Freeze() returns, beside the tests, where Mono loads it before the one in its GAC.
import re, subprocess, sys, tempfile, os

source, target = sys.argv[1], sys.argv[2]
with tempfile.TemporaryDirectory() as work:
    il = os.path.join(work, "WindowsBase.il")
    subprocess.run(["monodis", source, "--output=" + il], check=True)
    text = open(il, encoding="utf-8").read()
    text, count = re.subn(r"(instance default void Freeze \(\)  cil managed \s*\{[^}]*?)IL_0000:  newobj instance void class \[mscorlib\]System\.NotImplementedException::'\.ctor'\(\)\s*IL_0005:  throw ",
                          r"\1IL_0000:  ret", text)
    if count != 1:
        sys.exit("Freezable.Freeze() not found in " + source)
    open(il, "w", encoding="utf-8").write(text)
    subprocess.run(["ilasm", "/dll", "/quiet", "/output:" + target, il], check=True)
