namespace VelleNix
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Threading;

    public static class Utils
    {
        /// <summary>True for exceptions a handler must not swallow (the process cannot go on safely).</summary>
        public static bool IsCriticalException(Exception ex) =>
            ex is OutOfMemoryException || ex is StackOverflowException || ex is AccessViolationException || ex is ThreadAbortException
            || ex is AppDomainUnloadedException || ex is BadImageFormatException || ex is InvalidProgramException
            || ex is System.Runtime.InteropServices.SEHException;

        /// <summary>True if both paths name the same file (full paths, case-insensitive as on Windows).</summary>
        public static bool ArePathsEqual(string path1, string path2)
        {
            if (string.IsNullOrEmpty(path1) || string.IsNullOrEmpty(path2))
                return false;
            try
            {
                path1 = Path.GetFullPath(path1);
                path2 = Path.GetFullPath(path2);
            }
            catch (Exception ex) when (ex is ArgumentException || ex is NotSupportedException || ex is PathTooLongException)
            {
            }
            return string.Equals(path1.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), path2.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The list separator of the user's culture followed by a space (", " or "; ").</summary>
        public static string GetCurrentCulturesListSeparator() => CultureInfo.CurrentCulture.TextInfo.ListSeparator + " ";
    }

    public static class Extensions
    {
        /// <summary>The loggers' epoch: a date stored as 0 seconds (e.g. a calibration date never set).</summary>
        public static readonly DateTime MTEPOCH = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    }

    /// <summary>An object of this assembly, to reach the assembly (its version) from the program.</summary>
    public class AssemblyReferenceDummy
    {
    }
}
