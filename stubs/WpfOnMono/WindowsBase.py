# Stand-in for a part of WPF's WindowsBase under Mono (test runs only): Mono's WindowsBase leaves Freezable,
# DependencyPropertyDescriptor, DependencyObject's Equals and parts of Dispatcher unimplemented (they throw), and the program freezes the
# brushes it keeps, watches its graph lines through a descriptor and posts to its error list through a window's dispatcher (BeginInvoke:
# here nothing is posted, as no message loop runs). This writes a copy of Mono's assembly, same name and key, in which
# those members return (nothing, false, 0, null; a descriptor from FromProperty/FromName; Equals compares references), beside the tests, where
# Mono loads it before the one in its GAC.
import re, subprocess, sys, tempfile, os

CLASSES = ("DependencyObject", "Freezable", "DependencyPropertyDescriptor", "Dispatcher")
THROW = re.compile(r"\tIL_0000:  (ldstr .*\n\tIL_0005:  )?newobj instance void class \[mscorlib\]System\.NotImplementedException::'\.ctor'\((string)?\)\n\tIL_00..:  throw \n")
DESCRIPTOR = "class System.ComponentModel.DependencyPropertyDescriptor"


def body(header):
    returns, name = re.search(r"default (.+?) ([\w']+) \(", header).groups()
    if name == "Equals":
        return "\tIL_0000:  ldarg.0\n\tIL_0001:  ldarg.1\n\tIL_0002:  ceq\n\tIL_0004:  ret\n"
    if name == "GetHashCode":
        return "\tIL_0000:  ldarg.0\n\tIL_0001:  call int32 class [mscorlib]System.Runtime.CompilerServices.RuntimeHelpers::GetHashCode(object)\n\tIL_0006:  ret\n"
    if returns == "void":
        return "\tIL_0000:  ret\n"
    if returns in ("bool", "int32"):
        return "\tIL_0000:  ldc.i4.0\n\tIL_0001:  ret\n"
    if returns == DESCRIPTOR:
        return "\tIL_0000:  newobj instance void " + DESCRIPTOR + "::'.ctor'()\n\tIL_0005:  ret\n"
    return "\tIL_0000:  ldnull\n\tIL_0001:  ret\n"


def patch(text):
    out, count, scope = [], 0, None
    for block in re.split(r"(?=\n    \.method )", text):
        found = re.findall(r"\.class [^\n]* (\w+)\n", block)  # the last class begun before the method (Dispatcher follows its Flags)
        if found:
            scope = found[-1]
        if scope in CLASSES and block.startswith("\n    .method ") and THROW.search(block):
            header = block[:block.index("{")]
            block = THROW.sub(lambda m: body(header), block, count=1)
            count += 1
        out.append(block)
    text = "".join(out)
    # the descriptor's constructor names a property instead of copying a missing member descriptor
    text = text.replace("\tIL_0001:  ldnull \n\tIL_0002:  call instance void class [System]System.ComponentModel.PropertyDescriptor::'.ctor'(class [System]System.ComponentModel.MemberDescriptor)",
                        "\tIL_0001:  ldstr \"DependencyProperty\"\n\tIL_0002:  ldnull\n\tIL_0003:  call instance void class [System]System.ComponentModel.PropertyDescriptor::'.ctor'(string, class [mscorlib]System.Attribute[])", 1)
    return text, count


source, target = sys.argv[1], sys.argv[2]
with tempfile.TemporaryDirectory() as work:
    il = os.path.join(work, "WindowsBase.il")
    subprocess.run(["monodis", source, "--output=" + il], check=True)
    text, count = patch(open(il, encoding="utf-8").read())
    if count == 0:
        sys.exit("nothing to patch in " + source)
    open(il, "w", encoding="utf-8").write(text)
    subprocess.run(["ilasm", "/dll", "/quiet", "/output:" + target, il], check=True)
