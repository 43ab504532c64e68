using System;
using System.Runtime.Serialization;



namespace PRIRONOR.Cloud.Common
{
    #region YResults

    /// <summary>
    /// Some things that help us quickly identify exception types and locations
    /// </summary>
    [DataContract]
    public class ExceptionInfo
    {
        // If you make these read/write, be sure to include them in the
        // .Datacontract as: [DataMember] public string blah...
        // or else they will not serialize.
        [DataMember] public string Location { get; private set; }
        [DataMember] public string Trace { get; private set; }
        /// <summary>
        /// Ex has no [DataMember], so it stays local and only Location and Trace are serialized.
        /// </summary>
        public Exception Ex { get; private set; }

        /// <summary>
        /// Create a new ExceptionInfo for an Exception. This encapulates the Exception and other info
        /// into a single object.
        /// </summary>
        public ExceptionInfo(Exception ex, string loc)
        {
            Ex = ex;
            Location = loc;
            // Line breaks become '|' so the trace stays on one line, and a null ex still gives a
            // non-null Trace.
            if (ex != null) 
                Trace = ex.ToString().Replace('\r', '|').Replace('\n', '|');
            else 
                Trace = "ex is null for some reason";
        }
    }

    #endregion YResults


}
