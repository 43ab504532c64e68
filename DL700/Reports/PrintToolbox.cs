/*
 * Holds page margins and a PrintTicket and serializes them through ISerializable, storing the
 * margins as four separate doubles and the ticket as its XML bytes. The private constructor
 * rebuilds both from those same entries during deserialization.
 */
using System;
using System.Linq;
using System.Windows.Xps;
using System.Printing;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using LORRIRIA.Database;
using MTCommon;
using LORRIRIA.Security;
using LORRIRIA.Helper_Classes;
using System.Runtime.Serialization;
using System.Windows.Markup;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// A class representing print options.
    /// </summary>
    [Serializable]
    public class PrintOptions : ISerializable
    {
        private PrintTicket _printTicket;
        private System.Windows.Thickness _margin;

        public PrintOptions()
        {
        }

        /// <summary>
        /// Keys must match those written by GetObjectData; a missing entry makes SerializationInfo
        /// throw SerializationException.
        /// </summary>
        private PrintOptions( SerializationInfo info, StreamingContext context )
        {
            // Thickness takes left, top, right, bottom in that order, so these reads follow that
            // order rather than the write order.
            Margin = new Thickness( info.GetDouble("MarginLeft"),
                info.GetDouble("MarginTop"), 
                info.GetDouble("MarginRight"),
                info.GetDouble("MarginBottom")
                );

            MemoryStream stream = new MemoryStream(
                (byte[])info.GetValue("PrintTicket", typeof(byte[])) );
            PrintTicket = new PrintTicket(stream);
        }
        #region Properties

        /// <summary>
        /// Gets or sets the PrintTicket.
        /// </summary>
        public PrintTicket PrintTicket { get { return _printTicket; } set { _printTicket = value; } }
        /// <summary>
        /// Gets or sets the margins to apply.
        /// </summary>
        public Thickness Margin { get { return _margin; } set { _margin = value; } }

        #endregion
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue( "MarginTop", Margin.Top );
            info.AddValue("MarginBottom", Margin.Bottom);
            info.AddValue("MarginLeft", Margin.Left);
            info.AddValue("MarginRight", Margin.Right);
            // GetXmlStream yields the ticket as XML, and the stored bytes let the
            // PrintTicket(Stream) constructor parse it back.
            byte[] printTicketStream = PrintTicket.GetXmlStream().ToArray();
            info.AddValue("PrintTicket", printTicketStream);
        }
    }
}
