using System;
using System.Runtime.Serialization;

namespace LORRIRIA.Reports
{
    [Serializable]
    public class PhantomReport : MTReport
    {
        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            base.GetObjectData(info, ctxt);
        }
        public override ReportType Type
        {
            get { return ReportType.CollectionHeader; }
        }
    }
}
