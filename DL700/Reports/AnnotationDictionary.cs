using System;
using System.Collections.Generic;

namespace LORRIRIA.Reports
{
    /// <summary>The annotations of a view, keyed by reading index.</summary>
    [Serializable]
    public class AnnotationDictionary : Dictionary<int, VSAnnotation>
    {
        public AnnotationDictionary() { }

        /// <summary>
        /// Required so binary deserialization can rebuild this type; the base Dictionary
        /// constructor restores the entries.
        /// </summary>
        protected AnnotationDictionary(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
