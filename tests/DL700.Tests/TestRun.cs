using System;
using System.IO;
using Xunit;

// A test of code that opens the local database (encrypted, with an Entity Framework model) or serializes the OS
// version: Mono can do neither, so there the test is skipped; on Windows it runs.
// (WPF and Microsoft.VisualBasic's ComputerInfo are there under Mono through the stand-ins in stubs/WpfOnMono.)
public sealed class WindowsFactAttribute : FactAttribute
{
    public WindowsFactAttribute()
    {
        if (Type.GetType("Mono.Runtime") != null)
            Skip = "needs the local database or a serializable OperatingSystem, which Mono lacks: runs on Windows";
    }
}

internal static class TestRun
{
    // each run starts from its own empty preferences folder: what an earlier run saved is not loaded
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void FreshPreferences()
    {
        LORRIRIA.Properties.Settings.Default.PrefDir = Path.Combine(Path.GetTempPath(), "dl700-tests-" + Guid.NewGuid().ToString("N"));
        if (Type.GetType("Mono.Runtime") != null)
        {
            // and its own default preferences folder (Mono reads it from XDG_DATA_HOME), where the trial's start is kept:
            // a fresh machine, not one whose trial an earlier run started
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", LORRIRIA.Properties.Settings.Default.PrefDir);
            // the program is the entry assembly, as when it runs (its usage statistics name its version): under Mono its
            // Main returns at once, the stand-in WPF application has no message loop
            AppDomain.CurrentDomain.ExecuteAssembly(typeof(LORRIRIA.App).Assembly.Location);
        }
    }
}

namespace System.Runtime.CompilerServices
{
    internal sealed class ModuleInitializerAttribute : Attribute { }
}
