// Stand-in for Microsoft.VisualBasic's ComputerInfo under Mono (test runs only; Debian's Mono has no
// Microsoft.VisualBasic): the machine's OS name and its memory, which the usage statistics report, read from
// this machine. On Windows the real assembly in the GAC is loaded.
using System;
using System.IO;
using System.Linq;

namespace Microsoft.VisualBasic.Devices
{
    public class ComputerInfo
    {
        public string OSFullName
        {
            // Environment's version string here, not Windows' product name.
            get { return Environment.OSVersion.VersionString; }
        }

        public ulong TotalPhysicalMemory
        {
            get
            {
                // "MemTotal:       24576000 kB"
                string line = File.ReadLines("/proc/meminfo").First(l => l.StartsWith("MemTotal:"));
                return ulong.Parse(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1]) * 1024;
            }
        }
    }
}
