/*
 * Orders files by directory first, then by full path, using the Windows logical string comparison
 * so digit runs sort as numbers, e.g. "log2" before "log10".
 */
using System.Collections.Generic;
using System.IO;

namespace LORRIRIA;

/// <summary>
/// Compares by folder, then by <see cref="FileInfo.FullName"/>. 
/// </summary>
internal sealed class FileInfoComparer : IComparer<FileInfo>
{
    private static readonly FileInfoComparer _Instance = new FileInfoComparer();

    public static FileInfoComparer Instance
    {
        get { return _Instance; }
    }

    public int Compare(FileInfo x, FileInfo y)
    {
        return x.DirectoryName != y.DirectoryName ? NativeMethods.StrCmpLogicalW(x.DirectoryName, y.DirectoryName) : NativeMethods.StrCmpLogicalW(x.FullName, y.FullName);
    }
}
