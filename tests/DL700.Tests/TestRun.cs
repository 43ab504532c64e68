using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Xunit;

// A test of code that serializes the OS version (the .mtff header): Mono refuses, so there the test is skipped; on Windows it runs.
// (WPF and Microsoft.VisualBasic's ComputerInfo are there under Mono through the stand-ins in stubs/WpfOnMono.)
public sealed class WindowsFactAttribute : FactAttribute
{
    public WindowsFactAttribute()
    {
        // Only the Mono runtime defines the type Mono.Runtime.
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
        // "N" gives 32 hex digits without hyphens, a new folder for each run.
        string prefDir = Path.Combine(Path.GetTempPath(), "dl700-tests-" + Guid.NewGuid().ToString("N"));
        // and its own default preferences folder (Mono reads it from XDG_DATA_HOME), where the trial's start and the settings
        // (user.config, placed when the settings are first read) are kept: a fresh machine, not one an earlier run left
        if (Type.GetType("Mono.Runtime") != null)
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", prefDir);
        // This comes after XDG_DATA_HOME is set, since the settings are first touched here.
        LORRIRIA.Properties.Settings.Default.PrefDir = prefDir + Path.DirectorySeparatorChar; // ending in a separator, as Options ends it
        if (Type.GetType("Mono.Runtime") != null)
        {
            // the program is the entry assembly, as when it runs (its usage statistics name its version): under Mono its
            // Main returns at once, the stand-in WPF application has no message loop
            AppDomain.CurrentDomain.ExecuteAssembly(typeof(LORRIRIA.App).Assembly.Location);
            // A module initializer runs once per process, so the saving handler is added only
            // once.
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
            // Cleared even when the test throws, so a later test's dialogs do not reach this user.
            shown.SetValue(null, null);
        }
    }

    // a call on the UI thread whose workers hand their completion to the thread's synchronization context: WPF's is the dispatcher's,
    // which Mono lacks (a main window's tray icon leaves WinForms' there, whose messages nothing pumps): a plain one runs it on the pool
    internal static void WithWorkers(Action call)
    {
        var context = SynchronizationContext.Current;
        SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
        try
        {
            call();
        }
        finally
        {
            // The earlier context is put back, so later tests on this thread find the one they
            // started with.
            SynchronizationContext.SetSynchronizationContext(context);
        }
    }

    // the user's click on each message box a call shows (the stand-in WPF's MessageBox.Answer); none again after it
    internal static void Answering(System.Windows.MessageBoxResult click, Action call)
    {
        var answer = typeof(System.Windows.MessageBox).GetProperty("Answer");
        answer.SetValue(null, click);
        try
        {
            call();
        }
        finally
        {
            // None means no answer is set, so a later box is not clicked by this one.
            answer.SetValue(null, System.Windows.MessageBoxResult.None);
        }
    }

    // the text of the last message box shown (the stand-in WPF's MessageBox.Shown)
    internal static string Shown
    {
        get => (string)typeof(System.Windows.MessageBox).GetProperty("Shown").GetValue(null);
        set => typeof(System.Windows.MessageBox).GetProperty("Shown").SetValue(null, value);
    }

    // a handler or method of the program's, called as WPF or the program calls it
    internal static object Call(object target, string handler, params object[] args) =>
        target.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).Invoke(target, args);

    // runs the UI thread's frames (what the program's workers and timers hand it) until done or the time is up
    internal static bool PumpUntil(Func<bool> done, int seconds = 20)
    {
        // At most seconds × 20 passes of at least 50 ms each: the default 20 gives 400 passes, 20
        // s or more.
        for (int i = 0; i < seconds * 20 && !done(); i++)
        {
            var frame = new System.Windows.Threading.DispatcherFrame();
            // At Background priority, the frame ends only after the work queued at higher
            // priorities has run.
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => frame.Continue = false));
            System.Windows.Threading.Dispatcher.PushFrame(frame);
            System.Threading.Thread.Sleep(50);
        }
        // Checked once more, so work done in the last pass still counts.
        return done();
    }

    // Stops what a main window made by its constructor (and window_Initialized) started, so that no timer, thread or handler of it
    // is left for later tests: the program's close (its closing handler stops the device search, the interop service, realtime,
    // the test mail timer and the tray icon; then Closed), and what the program leaves to its end: the cloud readings upload timer
    // (it sets itself again after each run, so it is handed one that does nothing before it is stopped), the two queues' threads,
    // the offline timeout timer and the handlers window_Initialized joins to the program's static events. The search choice the
    // close clears is the process's here, kept for the next test. A close refused (a logger busy or in realtime, a report not
    // saved) fails the test.
    internal static void Close(LORRIRIA.MainWindow window)
    {
        // The closing handler clears the process-wide search choice; it is kept here and put back
        // after the handler.
        var searched = VelleNix.Communications.CommManager.EnabledInterfaces;
        var closing = new System.ComponentModel.CancelEventArgs();
        // The handler's name is read from MainWindow.xaml's Closing attribute, whatever it is
        // called.
        Call(window, DL700.Tests.SecurityDatabaseTests.XamlHandler("MainWindow.xaml", "Closing"), window, closing);
        VelleNix.Communications.CommManager.EnabledInterfaces = searched;
        Call(window, "OnClosed", EventArgs.Empty);
        window.Close();
        var upload = Field("cloudReadingsUploadTimer");
        var timer = (System.Threading.Timer)upload.GetValue(window);
        // Swapped before stopping: a run that is in progress then sets the empty timer again, not
        // the real one.
        upload.SetValue(window, new System.Threading.Timer(_ => { }));
        // Infinite for both due time and period stops the timer.
        timer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
        foreach (var queue in new[] { Field("datasetImportQueue").GetValue(window), Field("realtimeReadingsQueue").GetValue(window) })
            queue.GetType().GetMethod("CompleteAdding").Invoke(queue, null);
        (Field("_offlineLoggerTimeoutTimer").GetValue(window) as System.Windows.Threading.DispatcherTimer)?.Stop();
        foreach (var (source, name, handler) in new (object, string, string)[] { (typeof(VelleNix.Device), "DeviceInitialized", "Device_DeviceInitialized"),
            (typeof(VelleNix.Communications.CommManager), "InterfaceAttached", "CommManager_InterfaceAttached"),
            (typeof(VelleNix.Communications.CommManager), "InterfaceRemoved", "CommManager_InterfaceRemoved"),
            (typeof(VelleNix.Communications.CommManager), "ExceptionThrown", "CommManager_ExceptionThrown"),
            (WPFLocalizeExtension.Engine.LocalizeDictionary.Instance, "PropertyChanged", "LocalizeDictionary_PropertyChanged"),
            (LORRIRIA.Properties.Settings.Default, "PropertyChanged", "Default_PropertyChanged") })
        {
            // Static events are given by their Type and take a null target.
            var e = (source as Type ?? source.GetType()).GetEvent(name);
            // A delegate made from the same window and method equals the one that was added, so
            // removing it matches.
            e.RemoveEventHandler(source is Type ? null : source, Delegate.CreateDelegate(e.EventHandlerType, window, handler));
        }
        // Checked last, so the timers, queues and handlers are stopped even when the close was
        // refused.
        Assert.False(closing.Cancel, "the main window refused to close");
    }

    private static FieldInfo Field(string name) => typeof(LORRIRIA.MainWindow).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);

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
    /// <summary>
    /// The compiler recognises the attribute by its full name, so declaring it here is enough.
    /// </summary>
    internal sealed class ModuleInitializerAttribute : Attribute { }
}
