/*
 * Writes one report as a file's report section by storing it in a serializer helper and
 * serializing that helper behind a length prefix. Load recognizes the helper type and rebuilds the
 * report from the helper's first stored object.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LORRIRIA.Reports;

namespace LORRIRIA.FileFormat
{
    public class MTFFReport : VelleNixFileFormat
    {
        public MTReport Report { get; private set; }

        public MTFFReport(MTReport report)
        {
            Report = report;
        }

        /// <summary>The report read from a file: the first object its helper stored.</summary>
        public MTFFReport(Helper_Classes.ByteBinSerializerHelper helper, MTFFHeader header) : this(helper.FetchReport(0))
        {
            Header = header;
        }

        protected override IEnumerable<byte> GetReportBytes()
        {
            // Wrapping the report in the helper is what lets Load tell a single report apart from
            // a collection.
            Helper_Classes.ByteBinSerializerHelper httr = new LORRIRIA.Helper_Classes.ByteBinSerializerHelper();
            httr.StoreObject(this.Report);
            byte[] reportBytes = LORRIRIA.Helper_Classes.SerializerHelper.SerializeToFile(httr);

            List<byte> data = new List<byte>();
            data.AddRange(BitConverter.GetBytes(reportBytes.Length));
            data.AddRange(reportBytes);
            return data;
        }
    }
}
