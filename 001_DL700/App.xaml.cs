using System.Globalization;
using System.Threading;
using System.Windows;
using ActiproSoftware.Windows.Themes;
using LORRIRIA.Properties;
using WPFLocalizeExtension.Engine;

namespace LORRIRIA
{
    /// <summary>The program's start: the user's settings, language and theme, then the main window (StartupUri).</summary>
    public partial class App : System.Windows.Application
    {
        private readonly System.DateTime started = System.DateTime.Now;

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            AppSettings.Load();
            Helper_Classes.UITaskFactoryHelper.Initialize(); // the UI thread's task factory
            VelleNix.Dataset.FetchFromDatabase = DBTables.Dataset.Fetch;
            UsageStatistics.StatisticsManager.CheckAndPost(); // every 30 days
            // The theme the options dialog saved (Office2010 and Office2013 carry their accent in the name).
            ThemeName theme = (ThemeName)Settings.Default.CurrentTheme;
            if (Settings.Default.CurrentTheme < 0 || string.IsNullOrWhiteSpace(Settings.Default.CurrentThemeName))
                ThemeManager.CurrentTheme = null;
            else
                ThemeManager.CurrentTheme = theme == ThemeName.Office2010 || theme == ThemeName.Office2013 ? theme + Settings.Default.CurrentThemeAccent : theme.ToString();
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
            if (settings.CallUpgrade)
            {
                settings.Upgrade();
                settings.CallUpgrade = false;
                settings.Save();
            }
            var culture = new CultureInfo(settings.Culture);
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = culture;
            LocalizeDictionary.Instance.Culture = culture;
        }
    }
}
