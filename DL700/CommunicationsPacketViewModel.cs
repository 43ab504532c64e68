using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Threading;
using VelleNix.Communications;

namespace LORRIRIA
{
    /// <summary>
    /// The packet viewer's model (<see cref="DirectCommunicationDialog"/>): the packets sent and received on one interface,
    /// those already exchanged and each new one, brought to the thread that opened the viewer.
    /// </summary>
    public class CommunicationsPacketViewModel
    {
        public CommunicationsPacketViewModel(CommStream stream)
        {
            Stream = stream;
            // Taken on the thread opening the viewer. New packets may arrive on another thread, so
            // they are queued to this dispatcher.
            var dispatcher = Dispatcher.CurrentDispatcher;
            // Copies the packets present now; later ones arrive through the handler below.
            Packets = new ObservableCollection<CommPacket>(stream.Packets.ToList());
            stream.Packets.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null)
                {
                    // Copied at once, before queuing. Only additions are followed, not removals or
                    // resets.
                    var added = e.NewItems.Cast<CommPacket>().ToList();
                    dispatcher.BeginInvoke(new Action(() => added.ForEach(Packets.Add)));
                }
            };
        }

        /// <summary>The interface watched.</summary>
        public CommStream Stream { get; private set; }

        public ObservableCollection<CommPacket> Packets { get; private set; }
    }
}
