# Stand-in for a part of WPF's WindowsBase under Mono (test runs only): Mono's WindowsBase leaves Freezable,
# DependencyPropertyDescriptor, DependencyObject's Equals and parts of Dispatcher unimplemented (they throw), lacks
# Dispatcher.Invoke(Action) and Invoke<T>(Func<T>), makes a thread's dispatcher only when asked for the current one and refuses null as the value of a
# property of a reference type (SetValue). The program freezes the brushes
# it keeps, watches its graph lines through a descriptor, posts to its error list through a window's dispatcher (BeginInvoke:
# from another thread queued for the frames its thread pushes) and runs its device and view handlers through Invoke. This writes a copy of
# Mono's assembly, same name and key, in which those members return (nothing, false, 0, null; a descriptor from
# FromProperty/FromName; Equals compares references), Invoke runs the delegate (see INVOKE_ACTION), each dispatcher object
# has its thread's dispatcher and null is a valid value where WPF takes it, beside the tests, where Mono loads it before the one in its GAC.
import re, subprocess, sys, tempfile, os

CLASSES = ("DependencyObject", "Freezable", "DependencyPropertyDescriptor", "Dispatcher")
THROW = re.compile(r"\tIL_0000:  (ldstr .*\n\tIL_0005:  )?newobj instance void class \[mscorlib\]System\.NotImplementedException::'\.ctor'\((string)?\)\n\tIL_00..:  throw \n")
DESCRIPTOR = "class System.ComponentModel.DependencyPropertyDescriptor"
D = "class System.Windows.Threading.Dispatcher"
OP = "class System.Windows.Threading.DispatcherOperation"
RUN = "\tIL_0010:  call instance object " + D + "::RunOrPost(class [mscorlib]System.Delegate, object[])\n\tIL_0015:  ret\n"
ONE_ARG = "\tIL_0002:  ldc.i4.1\n\tIL_0003:  newarr [mscorlib]System.Object\n\tIL_0008:  dup\n\tIL_0009:  ldc.i4.0\n\tIL_000a:  ldarg.3\n\tIL_000b:  stelem.ref\n"
# Dispatcher.Invoke overloads that the program calls: the dispatcher, the delegate and its arguments
INVOKE = {
    "(class [mscorlib]System.Delegate 'method', object[] args)": "\tIL_0000:  ldarg.0\n\tIL_0001:  ldarg.1\n\tIL_0002:  ldarg.2\n",
    "(class [mscorlib]System.Delegate 'method', valuetype System.Windows.Threading.DispatcherPriority priority, object[] args)": "\tIL_0000:  ldarg.0\n\tIL_0001:  ldarg.1\n\tIL_0002:  ldarg.3\n",
    "(valuetype System.Windows.Threading.DispatcherPriority priority, class [mscorlib]System.Delegate 'method')": "\tIL_0000:  ldarg.0\n\tIL_0001:  ldarg.2\n\tIL_0002:  ldnull\n",
    "(valuetype System.Windows.Threading.DispatcherPriority priority, class [mscorlib]System.Delegate 'method', object arg)": "\tIL_0000:  ldarg.0\n\tIL_0001:  ldarg.2\n" + ONE_ARG,
}
# Invoke(Action), which Mono lacks, and what every Invoke does: on the dispatcher's thread, or when that thread has ended,
# the delegate runs at once on the calling thread; else it is queued at Send priority for that thread's frames (PushFrame)
# and waited for, as in WPF, where a thread that runs no frame never takes it (here: TimeoutException after some 10 s)
INVOKE_ACTION = ("\n    .method public hidebysig instance default void Invoke (class [mscorlib]System.Action callback) cil managed\n    {\n\t.maxstack 8\n"
                 "\tIL_0000:  ldarg.0\n\tIL_0001:  ldarg.1\n\tIL_0002:  ldnull\n\tIL_0003:  call instance object " + D + "::RunOrPost(class [mscorlib]System.Delegate, object[])\n"
                 "\tIL_0008:  pop\n\tIL_0009:  ret\n    }\n"
                 # Invoke<T>(Func<T>), which Mono lacks too (the main window's interop service asks its devices through it)
                 "\n    .method public hidebysig instance default !!0 Invoke<T> (class [mscorlib]System.Func`1<!!0> callback) cil managed\n    {\n\t.maxstack 8\n"
                 "\tldarg.0\n\tldarg.1\n\tldnull\n\tcall instance object " + D + "::RunOrPost(class [mscorlib]System.Delegate, object[])\n"
                 "\tunbox.any !!0\n\tret\n    }\n"
                 "\n    .method private hidebysig instance default object RunOrPost (class [mscorlib]System.Delegate 'method', object[] args) cil managed\n    {\n\t.maxstack 4\n"
                 "\t.locals init (" + OP + " V_0, int32 V_1)\n"
                 "\tldarg.0\n\tcall instance bool " + D + "::CheckAccess()\n\tbrtrue RUN\n"
                 "\tldarg.0\n\tldfld class [mscorlib]System.Threading.Thread " + D + "::base_thread\n\tcallvirt instance bool class [mscorlib]System.Threading.Thread::get_IsAlive()\n\tbrfalse RUN\n"
                 "\tldarg.0\n\tldarg.1\n\tldarg.2\n\tldc.i4.s 10\n\tcall instance " + OP + " " + D + "::Post(class [mscorlib]System.Delegate, object[], valuetype System.Windows.Threading.DispatcherPriority)\n\tstloc.0\n"
                 "WAIT:\tldloc.0\n\tcall instance valuetype System.Windows.Threading.DispatcherOperationStatus " + OP + "::get_Status()\n\tldc.i4.2\n\tbeq DONE\n"
                 "\tldloc.1\n\tldc.i4 10000\n\tbge TIMEOUT\n\tldloc.1\n\tldc.i4.1\n\tadd\n\tstloc.1\n"
                 "\tldc.i4.1\n\tcall void class [mscorlib]System.Threading.Thread::Sleep(int32)\n\tbr WAIT\n"
                 "TIMEOUT:\tnewobj instance void class [mscorlib]System.TimeoutException::'.ctor'()\n\tthrow\n"
                 "DONE:\tldloc.0\n\tcall instance object " + OP + "::get_Result()\n\tret\n"
                 "RUN:\tldarg.1\n\tldarg.2\n\tcallvirt instance object class [mscorlib]System.Delegate::DynamicInvoke(object[])\n\tret\n    }\n"
                 # the delegate and its arguments queued at a priority for the frames of the dispatcher's thread
                 "\n    .method private hidebysig instance default " + OP + " Post (class [mscorlib]System.Delegate 'method', object[] args, valuetype System.Windows.Threading.DispatcherPriority priority) cil managed\n    {\n\t.maxstack 4\n"
                 "\t.locals init (" + OP + " V_0)\n"
                 "\tldarg.0\n\tldarg.3\n\tldarg.1\n\tnewobj instance void " + OP + "::'.ctor'(" + D + ", valuetype System.Windows.Threading.DispatcherPriority, class [mscorlib]System.Delegate)\n"
                 "\tstloc.0\n\tldloc.0\n\tldarg.2\n\tstfld object[] System.Windows.Threading.DispatcherOperation::delegate_args\n"
                 "\tldarg.0\n\tldarg.3\n\tldloc.0\n\tcall instance void " + D + "::Queue(valuetype System.Windows.Threading.DispatcherPriority, " + OP + ")\n"
                 "\tldloc.0\n\tret\n    }\n")

# BeginInvoke(Delegate, params object[]), through which the main window posts (resuming realtime, its error list): from another
# thread queued at Normal priority for the dispatcher thread's frames, run when a frame is pushed (a thread that pushes none never
# runs it); on the dispatcher's own thread nothing is posted (a test's window made without its constructor posts to its error list)
BEGIN_INVOKE = ("{\n\t.maxstack 4\n"
                "\tldarg.0\n\tcall instance bool " + D + "::CheckAccess()\n\tbrfalse POST\n\tldnull\n\tret\n"
                "POST:\tldarg.0\n\tldarg.1\n\tldarg.2\n\tldc.i4.s 9\n\tcall instance " + OP + " " + D + "::Post(class [mscorlib]System.Delegate, object[], valuetype System.Windows.Threading.DispatcherPriority)\n"
                "\tret\n    } // end of method Dispatcher::BeginInvoke")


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
        invoke = re.search(r"instance default object Invoke (\(.*\))  cil managed", block) if scope == "Dispatcher" else None
        if invoke and invoke.group(1) in INVOKE:
            body_ = "{\n\t.maxstack 8\n" + INVOKE[invoke.group(1)] + RUN + "    } // end of method Dispatcher::Invoke"
            block = re.sub(r"\{.*?\} // end of method Dispatcher::Invoke", lambda m: body_, block, count=1, flags=re.S)
            if "'method', object[] args)" in invoke.group(1):
                block = INVOKE_ACTION + block
            count += 1
        elif scope == "Dispatcher" and "DispatcherOperation BeginInvoke (class [mscorlib]System.Delegate 'method', object[] args)" in block:
            block = re.sub(r"\{.*?\} // end of method Dispatcher::BeginInvoke", lambda m: BEGIN_INVOKE, block, count=1, flags=re.S)
            count += 1
        elif scope in CLASSES and block.startswith("\n    .method ") and THROW.search(block):
            header = block[:block.index("{")]
            block = THROW.sub(lambda m: body(header), block, count=1)
            count += 1
        out.append(block)
    text = "".join(out)
    # the descriptor's constructor names a property instead of copying a missing member descriptor
    text = text.replace("\tIL_0001:  ldnull \n\tIL_0002:  call instance void class [System]System.ComponentModel.PropertyDescriptor::'.ctor'(class [System]System.ComponentModel.MemberDescriptor)",
                        "\tIL_0001:  ldstr \"DependencyProperty\"\n\tIL_0002:  ldnull\n\tIL_0003:  call instance void class [System]System.ComponentModel.PropertyDescriptor::'.ctor'(string, class [mscorlib]System.Attribute[])", 1)
    # null is a valid value of a property of a reference (or nullable) type, as in WPF (Mono refuses it in SetValue)
    T = "class [mscorlib]System.Type"
    PROPERTY_TYPE = "\tcall instance " + T + " class System.Windows.DependencyProperty::get_PropertyType()\n"
    text = text.replace("\tIL_0000:  ldarg.0 \n\tIL_0001:  call instance " + T + " class System.Windows.DependencyProperty::get_PropertyType()\n"
                        "\tIL_0006:  ldarg.1 \n\tIL_0007:  callvirt instance bool " + T + "::IsInstanceOfType(object)\n\tIL_000c:  ret \n    } // end of method DependencyProperty::IsValidType",
                        "\tldarg.1\n\tbrtrue VALUE\n\tldarg.0\n" + PROPERTY_TYPE + "\tcall " + T + " class [mscorlib]System.Nullable::GetUnderlyingType(" + T + ")\n\tbrtrue NULLABLE\n"
                        "\tldarg.0\n" + PROPERTY_TYPE + "\tcallvirt instance bool " + T + "::get_IsValueType()\n\tldc.i4.0\n\tceq\n\tret\n"
                        "NULLABLE:\tldc.i4.1\n\tret\n"
                        "VALUE:\tldarg.0\n" + PROPERTY_TYPE + "\tldarg.1\n\tcallvirt instance bool " + T + "::IsInstanceOfType(object)\n\tret\n    } // end of method DependencyProperty::IsValidType", 1)
    # a dispatcher object belongs to its thread's dispatcher, made when the first object is (Mono makes none: Dispatcher is null)
    text = text.replace("\tIL_000c:  stfld class [mscorlib]System.Threading.Thread System.Windows.Threading.DispatcherObject::base_thread\n\tIL_0011:  ret",
                        "\tIL_000c:  stfld class [mscorlib]System.Threading.Thread System.Windows.Threading.DispatcherObject::base_thread\n"
                        "\tIL_0011:  call class System.Windows.Threading.Dispatcher class System.Windows.Threading.Dispatcher::get_CurrentDispatcher()\n\tIL_0016:  pop\n\tIL_0017:  ret", 1)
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
