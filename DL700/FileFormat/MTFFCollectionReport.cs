/*
 * Writes a report collection as the report section of a file. The collection is serialized and
 * preceded by its length, which Load reads before deserializing the bytes and recognizing a
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LORRIRIA.Reports;

namespace LORRIRIA.FileFormat
{
    public class MTFFCollectionReport : VelleNixFileFormat
    {
        public MTReportCollection Collection { get; private set; }

        public MTFFCollectionReport(MTReportCollection collection)
        {
            Collection = collection;
        }

        public MTFFCollectionReport(MTReportCollection collection, MTFFHeader header) : this(collection)
        {
            Header = header;
        }

        /// <summary>
        /// The 4-byte length prefix tells Load where the section ends.
        /// </summary>
        protected override IEnumerable<byte> GetReportBytes()
        {
            byte[] reportBytes = LORRIRIA.Helper_Classes.SerializerHelper.SerializeToFile(this.Collection);
            List<byte> data = new List<byte>();
            data.AddRange(BitConverter.GetBytes(reportBytes.Length));
            data.AddRange(reportBytes);
            return data;
        }
    }
}
