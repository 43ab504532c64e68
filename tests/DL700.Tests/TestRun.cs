using System;
using System.IO;
using Xunit;

// A test of code that opens the Entity Framework model, serializes the OS version or reads the machine through
// Microsoft.VisualBasic: Mono has none of these, so there the test is skipped; on Windows it runs.
// (WPF itself is there under Mono through the stand-ins in stubs/WpfOnMono.)
public sealed class WindowsFactAttribute : FactAttribute
{
    public WindowsFactAttribute()
    {
        if (Type.GetType("Mono.Runtime") != null)
            Skip = "needs Entity Framework's model schemas, a serializable OperatingSystem or Microsoft.VisualBasic, which Mono lacks: runs on Windows";
    }
}

internal static class TestRun
{
    // each run starts from its own empty preferences folder: what an earlier run saved is not loaded
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void FreshPreferences()
    {
        LORRIRIA.Properties.Settings.Default.PrefDir = Path.Combine(Path.GetTempPath(), "dl700-tests-" + Guid.NewGuid().ToString("N"));
    }
}

namespace System.Runtime.CompilerServices
{
    internal sealed class ModuleInitializerAttribute : Attribute { }
}
