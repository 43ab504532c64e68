/*
 * Declares P/Invoke entry points into shlwapi, gdi32 and user32, plus the point structure that
 * GetCursorPos fills in.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;

namespace LORRIRIA;

/// <summary>
/// Native Windows API functions.
/// </summary>
[SuppressUnmanagedCodeSecurity]
internal static class NativeMethods
{
    /// <summary>
    /// Returns a negative, zero or positive value like a comparer and treats digit runs as numbers;
    /// FileInfoComparer relies on it.
    /// </summary>
    [DllImport("shlwapi.dll", EntryPoint = "StrCmpLogicalW", ExactSpelling = true, CharSet = CharSet.Unicode)]
    public static extern int StrCmpLogicalW(string psz1, string psz2);

    [DllImport("shlwapi.dll", EntryPoint = "PathCompactPathEx")]
    public static extern bool PathCompactPathEx(StringBuilder pszOut, string szPath, int cchMax, int dwFlags);

    /// <summary>
    /// Frees a GDI object handle, such as a bitmap handle.
    /// </summary>
    [DllImport("gdi32", EntryPoint = "DeleteObject")]
    public static extern int DeleteObject(IntPtr hObject);

    [DllImport("user32", EntryPoint = "GetCursorPos")]
    public static extern int GetCursorPos(ref CursorPoint point);

    /// <summary>
    /// Screen position of the cursor.
    /// </summary>
    public struct CursorPoint
    {
        /// <summary>
        /// The field order x then y matches the native POINT layout that GetCursorPos writes into
        /// by reference.
        /// </summary>
        private int x;
        private int y;

        public int X
        {
            get { return x; }
            set { x = value; }
        }

        public int Y
        {
            get { return y; }
            set { y = value; }
        }
    }
}
