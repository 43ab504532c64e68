/*
 * Tells whether a path names a report file by comparing its extension with the format's extension,
 * ignoring case.
 */
using System;
using System.IO;
using System.Security;

namespace LORRIRIA.FileFormat
{
    public class FileAssociation
    {
        public static bool IsMTFF(string filePath)
        {
            return Path.GetExtension(filePath).ToUpper().Equals(VelleNixFileFormat.Extension.ToUpper());
        }
        public static bool IsMTFF(FileInfo filePath)
        {
            return IsMTFF(filePath.FullName);
        }
    }
}
