using System;

namespace LORRIRIA.Exporters
{
    /// <summary>
    /// A structure for containing data packets.
    /// </summary>
    public struct Packet
    {
        /// <summary>
        /// The number of the packet.
        /// </summary>
        public Int32 PackNumber;

        /// <summary>
        /// The data that the packet contains.
        /// </summary>
        public String PackData;

        /// <summary>
        /// A value for ensuring successful data transfer.
        /// </summary>
        public Int32 PackDataCheck;
    }
}
