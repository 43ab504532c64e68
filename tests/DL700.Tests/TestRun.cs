using System;
using System.IO;
using System.Reflection;
using Xunit;

// A test of code that serializes the OS version (the .mtff header): Mono refuses, so there the test is skipped; on Windows it runs.
// (WPF and Microsoft.VisualBasic's ComputerInfo are there under Mono through the stand-ins in stubs/WpfOnMono.)
public sealed class WindowsFactAttribute : FactAttribute
{
    public WindowsFactAttribute()
    {
        if (Type.GetType("Mono.Runtime") != null)
            Skip = "needs a serializable OperatingSystem, which Mono lacks: runs on Windows";
    }
}

internal static class TestRun
{
    // each run starts from its own empty preferences folder: what an earlier run saved is not loaded
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void FreshPreferences()
    {
        string prefDir = Path.Combine(Path.GetTempPath(), "dl700-tests-" + Guid.NewGuid().ToString("N"));
        // and its own default preferences folder (Mono reads it from XDG_DATA_HOME), where the trial's start and the settings
        // (user.config, placed when the settings are first read) are kept: a fresh machine, not one an earlier run left
        if (Type.GetType("Mono.Runtime") != null)
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", prefDir);
        LORRIRIA.Properties.Settings.Default.PrefDir = prefDir;
        if (Type.GetType("Mono.Runtime") != null)
        {
            // the program is the entry assembly, as when it runs (its usage statistics name its version): under Mono its
            // Main returns at once, the stand-in WPF application has no message loop
            AppDomain.CurrentDomain.ExecuteAssembly(typeof(LORRIRIA.App).Assembly.Location);
            KeepSettings();
        }
    }

    // the user of the dialogs the program shows: the stand-in WPF hands each dialog to its Window.User (stubs/WpfOnMono)
    internal static void WithUser(Action<System.Windows.Window> user, Action test)
    {
        var shown = typeof(System.Windows.Window).GetField("User");
        shown.SetValue(null, user);
        try
        {
            test();
        }
        finally
        {
            shown.SetValue(null, null);
        }
    }

    // a handler or method of the program's, called as WPF or the program calls it
    internal static object Call(object target, string handler, params object[] args) =>
        target.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).Invoke(target, args);

    // runs the UI thread's frames (what the program's workers and timers hand it) until done or the time is up
    internal static bool PumpUntil(Func<bool> done, int seconds = 20)
    {
        for (int i = 0; i < seconds * 20 && !done(); i++)
        {
            var frame = new System.Windows.Threading.DispatcherFrame();
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => frame.Continue = false));
            System.Windows.Threading.Dispatcher.PushFrame(frame);
            System.Threading.Thread.Sleep(50);
        }
        return done();
    }

    // Mono's settings write each value that was not set in this run (a default, one read back) empty, and read it empty from then
    // on: before each Save every value is read and marked as set, so all are written as they are
    internal static void KeepSettings()
    {
        var settings = LORRIRIA.Properties.Settings.Default;
        settings.SettingsSaving += (sender, e) =>
        {
            foreach (System.Configuration.SettingsProperty setting in settings.Properties)
                _ = settings[setting.Name];
            foreach (System.Configuration.SettingsPropertyValue value in settings.PropertyValues)
                value.PropertyValue = value.PropertyValue;
        };
    }
}

namespace System.Runtime.CompilerServices
{
    internal sealed class ModuleInitializerAttribute : Attribute { }
}
