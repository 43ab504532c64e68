/*
 * Signals a file written in a version this code doesn't accept, carrying its parsed header for the
 * caller.
 */
using System.IO;

namespace LORRIRIA.FileFormat
{
    public class FileVersionException : FileFormatException
    {
        public FileVersionException(System.Uri sourceUri, string message, MTFFHeader header) : base(sourceUri, message)
        {
            Header = header;
        }

        public MTFFHeader Header { get; private set; }
    }
}
