using System.Collections.Generic;
using System.Linq;
using VelleNix.Channels;

namespace LORRIRIA.Cloud
{
    public static class ChannelExtensions
    {
        /// <summary>Whether the channels are a DL6's: a six-channel logger (the cloud download dialog shows it OK, the others Cancel).</summary>
        public static bool IsDL6(this IEnumerable<Channel> channels)
        {
            // Only exactly six channels count; the sequence is enumerated in full to count them.
            return channels.Count() == 6;
        }
    }
}
