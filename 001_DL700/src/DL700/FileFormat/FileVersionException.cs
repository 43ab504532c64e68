using System.IO;

namespace LORRIRIA.FileFormat
{
    public class FileVersionException : FileFormatException
    {
        public MTFFHeader Header { get; private set; }
    }
}
