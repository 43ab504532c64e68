// Stand-in for WPF's framework property metadata under Mono (test runs only): keeps the default value and the
// callbacks, which Mono's WindowsBase applies; the layout and binding options are only kept.
using System.Windows.Data;

namespace System.Windows
{
    public class FrameworkPropertyMetadata : UIPropertyMetadata
    {
        public FrameworkPropertyMetadata() { }
        public FrameworkPropertyMetadata(object defaultValue) : base(defaultValue) { }
        public FrameworkPropertyMetadata(PropertyChangedCallback propertyChangedCallback) : base(null, propertyChangedCallback) { }
        public FrameworkPropertyMetadata(PropertyChangedCallback propertyChangedCallback, CoerceValueCallback coerceValueCallback) : base(null, propertyChangedCallback, coerceValueCallback) { }
        public FrameworkPropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback) : base(defaultValue, propertyChangedCallback) { }
        public FrameworkPropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback, CoerceValueCallback coerceValueCallback) : base(defaultValue, propertyChangedCallback, coerceValueCallback) { }
        public FrameworkPropertyMetadata(object defaultValue, FrameworkPropertyMetadataOptions flags) : this(defaultValue, flags, null, null) { }
        public FrameworkPropertyMetadata(object defaultValue, FrameworkPropertyMetadataOptions flags, PropertyChangedCallback propertyChangedCallback) : this(defaultValue, flags, propertyChangedCallback, null) { }
        public FrameworkPropertyMetadata(object defaultValue, FrameworkPropertyMetadataOptions flags, PropertyChangedCallback propertyChangedCallback, CoerceValueCallback coerceValueCallback)
            : base(defaultValue, propertyChangedCallback, coerceValueCallback)
        {
            // Only this flag is read. The others, such as Inherits or AffectsMeasure, are dropped,
            // unlike WPF, which keeps and acts on them.
            BindsTwoWayByDefault = (flags & FrameworkPropertyMetadataOptions.BindsTwoWayByDefault) != 0;
        }
        public FrameworkPropertyMetadata(object defaultValue, FrameworkPropertyMetadataOptions flags, PropertyChangedCallback propertyChangedCallback, CoerceValueCallback coerceValueCallback, bool isAnimationProhibited)
            : this(defaultValue, flags, propertyChangedCallback, coerceValueCallback) { }
        /// <summary>
        /// The update trigger is ignored, where WPF keeps it as DefaultUpdateSourceTrigger.
        /// </summary>
        public FrameworkPropertyMetadata(object defaultValue, FrameworkPropertyMetadataOptions flags, PropertyChangedCallback propertyChangedCallback, CoerceValueCallback coerceValueCallback, bool isAnimationProhibited, UpdateSourceTrigger defaultUpdateSourceTrigger)
            : this(defaultValue, flags, propertyChangedCallback, coerceValueCallback) { }
        public bool BindsTwoWayByDefault { get; set; }
    }
}
