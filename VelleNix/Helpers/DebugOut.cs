namespace VelleNix
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;

    /// <summary>How chatty a debug message is.</summary>
    public enum DebugLevel
    {
        Verbose,
        Normal,
        High,
    }

    /// <summary>How serious a debug message is.</summary>
    public enum DebugSeverity
    {
        Debug,
        Info,
        Warning,
        Error,
    }

    /// <summary>A category of debug messages, shown or hidden in the debug messages window.</summary>
    public class DebugCategory
    {
        public DebugCategory(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public bool Enabled { get; set; } = true;

        public override string ToString() => Name;
    }

    /// <summary>
    /// The library's debug log: each line of an enabled category goes to the trace listeners and to <see cref="DebugStringOut"/>
    /// (the program's debug messages window). Categories are listed in <see cref="EnabledDebugStrings"/> as they first write.
    /// </summary>
    public static class DebugOut
    {
        public delegate void GenericStringDelegate(string sender, string text);

        /// <summary>Category of the logger attach and remove messages.</summary>
        public const string Loggers = "Loggers";

        public static event GenericStringDelegate DebugStringOut;

        public static Dictionary<string, DebugCategory> EnabledDebugStrings { get; } = new Dictionary<string, DebugCategory>();

        public static void WriteLine(string text) => Write(string.Empty, text);

        public static void WriteLine(string category, string format, params object[] args) => Write(category, Format(format, args));

        public static void WriteLine(string category, object value) => Write(category, Convert.ToString(value, CultureInfo.InvariantCulture));

        public static void WriteLine(DebugLevel level, string format, params object[] args) => Write(level.ToString(), Format(format, args));

        public static void WriteLine(DebugSeverity severity, string format, params object[] args) => Write(severity.ToString(), Format(format, args));

        public static void WriteFormat(string format, params object[] args) => Write(string.Empty, Format(format, args));

        static void Write(string category, string text)
        {
            if (category.Length > 0)
                lock (EnabledDebugStrings)
                {
                    if (!EnabledDebugStrings.TryGetValue(category, out var c))
                        EnabledDebugStrings[category] = c = new DebugCategory(category);
                    if (!c.Enabled)
                        return;
                }
            Trace.WriteLine(category.Length > 0 ? category + ": " + text : text);
            DebugStringOut?.Invoke(category, text);
        }

        static string Format(string format, object[] args) => args == null || args.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, args);
    }
}
