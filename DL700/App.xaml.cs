using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using ActiproSoftware.Windows.Themes;
using LORRIRIA.Properties;
using LORRIRIA.Security;
using WPFLocalizeExtension.Engine;

namespace LORRIRIA
{
    /// <summary>The program's start: the user's settings, language and theme, the login (secured edition), then the main window.</summary>
    public partial class App : System.Windows.Application
    {
        private readonly System.DateTime started = System.DateTime.Now;
        private System.DateTime lastInput;

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // Settings and language come first, so every window built afterwards uses the chosen
            // culture.
            AppSettings.Load();
            Helper_Classes.UITaskFactoryHelper.Initialize(); // the UI thread's task factory
            VelleNix.Dataset.FetchFromDatabase = DBTables.Dataset.Fetch;
            UsageStatistics.StatisticsManager.CheckAndPost(); // every 30 days
            // The theme the options dialog saved (Office2010 and Office2013 carry their accent in the name).
            ThemeName theme = (ThemeName)Settings.Default.CurrentTheme;
            // A negative theme or a blank theme name leaves the default theme.
            if (Settings.Default.CurrentTheme < 0 || string.IsNullOrWhiteSpace(Settings.Default.CurrentThemeName))
                ThemeManager.CurrentTheme = null;
            else
                ThemeManager.CurrentTheme = theme == ThemeName.Office2010 || theme == ThemeName.Office2013 ? theme + Settings.Default.CurrentThemeAccent : theme.ToString();

            // the secured edition: nobody reaches the main window without logging in (the dialogs alone must not end the program)
            ShutdownMode = ShutdownMode.OnExplicitShutdown;
            // A refused login ends the program before any main window exists.
            if (Secure.IsEnabled && !LogIn())
            {
                Shutdown();
                return;
            }
            var window = new LORRIRIA.MainWindow();
            window.Logout += MainWindow_Logout;
            MainWindow = window;
            // Switched only once the main window is assigned, so from now on closing it ends the
            // program.
            ShutdownMode = ShutdownMode.OnMainWindowClose;
            window.Show();
            lastInput = System.DateTime.UtcNow;
            // Any input resets the idle clock. UTC keeps clock changes out of the measured time.
            InputManager.Current.PreProcessInput += (s, args) => lastInput = System.DateTime.UtcNow;
            // Checked every 10 seconds, so with a 5-minute limit the logout comes between 5:00 and
            // 5:10.
            new DispatcherTimer(System.TimeSpan.FromSeconds(10), DispatcherPriority.Normal, Inactivity_Tick, Dispatcher).Start();
        }

        /// <summary>The secured edition's login; on the first start (no users yet) the new-account dialog makes the first account. False: cancelled.</summary>
        private static bool LogIn()
        {
            // With no users yet, cancelling the first-account dialog ends startup.
            if (!Secure.Users.Any())
            {
                var setup = new AccountSetupDialog { Title = SecurityRes.FirstRunAdminSetup };
                if (setup.ShowDialog() != true)
                    return false;
                Secure.CreateFirstUser(setup.Password, setup.FirstName, setup.LastName, setup.Email);
            }
            return new LoginDialog().ShowDialog() == true;
        }

        /// <summary>After the main window's Log out (or inactivity): the login again, then the main window for the user who logged in.</summary>
        private void MainWindow_Logout(object sender, System.EventArgs e)
        {
            Secure.LogoutCurrentUser();
            // The window is hidden, not closed, so OnMainWindowClose does not end the program
            // while the login is shown. A refused login closes it and ends it.
            MainWindow.Hide();
            if (LogIn())
                MainWindow.Show();
            else
                MainWindow.Close();
        }

        /// <summary>No input for the security settings' inactivity duration (when enabled) logs the user out.</summary>
        private void Inactivity_Tick(object sender, System.EventArgs e)
        {
            // Ticks with nobody logged in are skipped.
            if (Secure.CurrentUser != null && Secure.Settings.IsInactivityLockoutEnabled && System.DateTime.UtcNow - lastInput >= Secure.Settings.InactivityDuration)
                MainWindow_Logout(MainWindow, System.EventArgs.Empty);
        }

        /// <summary>The usage statistics keep this run's time until they are posted.</summary>
        private void Application_Exit(object sender, ExitEventArgs e)
        {
            UsageStatistics.StatisticsManager.UsageStats.UpdateRunTime(started);
            UsageStatistics.StatisticsManager.UsageStats.Save();
        }

        /// <summary>An error nothing handled (the Tools tab's Throw makes one): the error window, which reports it.</summary>
        private void Application_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            new ErrorHandler(e.Exception).ShowDialog();
            // Marking the error handled keeps the program running after the error window.
            e.Handled = true;
        }
    }

    /// <summary>The user's settings as the program starts with them.</summary>
    internal static class AppSettings
    {
        /// <summary>Carries the settings of an earlier version over once, and sets the language the user chose.</summary>
        public static void Load()
        {
            Settings settings = Settings.Default;
            // After Upgrade copies the previous version's values, the flag is saved false, so it
            // runs once per version.
            if (settings.CallUpgrade)
            {
                settings.Upgrade();
                settings.CallUpgrade = false;
                settings.Save();
            }
            var culture = new CultureInfo(settings.Culture);
            // Formatting, resource lookups and the XAML localization all follow the same culture.
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = culture;
            LocalizeDictionary.Instance.Culture = culture;
        }
    }
}
