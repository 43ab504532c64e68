using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;

namespace LORRIRIA
{
    /// <summary>Small helpers the whole program uses: date and time formats, registry and file access, modes, the visual tree.</summary>
    public static partial class Helpers
    {
        // The maker's own network (its mail and file servers are named in MainWindow's start): machines on it log errors to its share.
        private const string InternalDomain = "company.example";
        /// <summary>
        /// Ends with a backslash so that GetUNCPath can append a folder name directly.
        /// </summary>
        private const string InternalServer = @"\\devdc." + InternalDomain + @"\";

        /// <summary>The hidden advanced mode (set by MainWindow) lets device checks be skipped.</summary>
        public static bool IsAdvancedModeEnabled { get; set; }

        /// <summary>The hidden technical support mode (set by MainWindow).</summary>
        public static bool IsTechSupportModeEnabled { get; set; }

        /// <summary>Whether this machine is on the maker's own network.</summary>
        public static readonly bool IsNetworkInternal = IPGlobalProperties.GetIPGlobalProperties().DomainName.EndsWith(InternalDomain, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Major version 6 and above covers Vista and every later Windows, so this is true on all
        /// of them.
        /// </summary>
        public static bool IsVista
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6; }
        }

        /// <summary>The program's version, as reported with errors.</summary>
        public static string BuildString
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        /// <summary>A folder on the maker's file server.</summary>
        public static string GetUNCPath(string folder)
        {
            // The result always ends with a backslash, so a file name can be appended to it as is.
            return InternalServer + folder + @"\";
        }

        public static string GetShortDateFormat()
        {
            return CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
        }

        /// <summary>The time format of the culture; in 24 hours when the user's time format says so.</summary>
        public static string GetTimeFormat()
        {
            return To24Hour(CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern);
        }

        public static string GetShortTimeFormat()
        {
            return To24Hour(CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern);
        }

        public static string GetDateTimeFormat()
        {
            return GetShortDateFormat() + " " + GetTimeFormat();
        }

        /// <summary>
        /// Applies only when the TimeFormat setting is Force24Hour. Otherwise the culture's pattern
        /// is returned unchanged.
        /// </summary>
        private static string To24Hour(string format)
        {
            if ((TimeFormat)Properties.Settings.Default.TimeFormat != TimeFormat.Force24Hour) return format;
            // Drops the AM/PM designator and turns 12-hour 'h' into 24-hour 'H'. For example,
            // "h:mm:ss tt" becomes "H:mm:ss", and Trim removes the space that was left.
            return format.Replace("tt", string.Empty).Replace('h', 'H').Trim();
        }

        /// <summary>Runs the action with the wait cursor shown.</summary>
        public static void DisplayLoadingScreen(Action action)
        {
            // The cursor is reset in finally, so an exception from the action does not leave the
            // wait cursor showing.
            Mouse.OverrideCursor = Cursors.Wait;
            try { action(); }
            finally { Mouse.OverrideCursor = null; }
        }

        public static void OpenBrowser(string url)
        {
            Process.Start(url);
        }

        /// <summary>Lets every user of the machine read and write the file (the preferences are shared).</summary>
        public static void ResetFilePermissions(string path)
        {
            if (!File.Exists(path) || Environment.OSVersion.Platform != PlatformID.Win32NT) return; // ACLs are kept by Windows only
            FileSecurity security = File.GetAccessControl(path);
            // Grants full control to the world SID on top of the rules the file already has.
            security.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl, AccessControlType.Allow));
            File.SetAccessControl(path, security);
        }

        public static bool TryGetHKLMValue<T>(string keyPath, string name, out T value)
        {
            value = default(T);
            // OpenSubKey returns null for a missing key. The null-conditional then leaves raw
            // null, and the method returns false.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(keyPath))
            {
                object raw = key?.GetValue(name);
                // A value of another registry type also gives false instead of throwing.
                if (!(raw is T)) return false;
                value = (T)raw;
                return true;
            }
        }

        /// <summary>The installed Excel's major version (11 = 2003), 0 when Excel is not installed.</summary>
        public static int GetExcelVersion()
        {
            string curVer;
            int version;
            // The empty name reads the key's default value. For example, "Excel.Application.16"
            // yields 16, and a value with no number after the last dot yields 0.
            return TryGetHKLMValue(@"SOFTWARE\Classes\Excel.Application\CurVer", string.Empty, out curVer)
                && int.TryParse(curVer.Substring(curVer.LastIndexOf('.') + 1), out version) ? version : 0;
        }

        /// <summary>The frame of an icon file closest in size to <paramref name="size"/> pixels.</summary>
        public static ImageSource GetAutoSizeIcon(Uri uri, int size)
        {
            BitmapDecoder decoder = BitmapDecoder.Create(uri, BitmapCreateOptions.None, BitmapCacheOption.OnDemand);
            // Only width is compared. On a tie the first frame in file order wins, because OrderBy
            // is stable.
            return decoder.Frames.OrderBy(f => Math.Abs(f.PixelWidth - size)).First();
        }

        /// <summary>
        /// Content elements are not visuals, so their logical parent is used. For visuals the
        /// visual parent comes first, with the logical parent as a fallback.
        /// </summary>
        public static DependencyObject GetParentObject(DependencyObject child)
        {
            if (child == null) return null;
            var content = child as ContentElement;
            if (content != null)
                return ContentOperations.GetParent(content) ?? (content as FrameworkContentElement)?.Parent;
            return (child is Visual || child is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetParent(child) : null) ?? (child as FrameworkElement)?.Parent;
        }

        /// <summary>The nearest ancestor of the given type.</summary>
        public static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            // Starts at the parent, so child itself is never returned. The result is null when no
            // ancestor is a T.
            DependencyObject parent = GetParentObject(child);
            while (parent != null && !(parent is T)) parent = GetParentObject(parent);
            return parent as T;
        }
    }
}
