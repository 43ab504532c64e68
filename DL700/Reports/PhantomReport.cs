/*
 * Represents a collection header as a report that carries only a title, has no content and reports
 * itself as the CollectionHeader type.
 */
using System;
using System.Runtime.Serialization;

namespace LORRIRIA.Reports
{
    [Serializable]
    public class PhantomReport : MTReport
    {
        /// <summary>The header of a report collection: a report with a title and no content.</summary>
        public PhantomReport(string title)
        {
            _title = title;
        }

        protected PhantomReport(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
        }

        /// <summary>
        /// Always null; a header has nothing to render.
        /// </summary>
        public override object Content
        {
            get { return null; }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            base.GetObjectData(info, ctxt);
        }
        /// <summary>
        /// Fixed to CollectionHeader for every instance, whatever its title.
        /// </summary>
        public override ReportType Type
        {
            get { return ReportType.CollectionHeader; }
        }
    }
}
