// Stand-in for WPF's UI property metadata under Mono (test runs only): keeps the default value and the callbacks,
// which Mono's WindowsBase applies, so dependency properties declared with it read their defaults.
namespace System.Windows
{
    public class UIPropertyMetadata : PropertyMetadata
    {
        public UIPropertyMetadata() { }
        public UIPropertyMetadata(object defaultValue) : base(defaultValue, null, null) { }
        public UIPropertyMetadata(PropertyChangedCallback propertyChangedCallback) : base(null, propertyChangedCallback, null) { }
        public UIPropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback) : base(defaultValue, propertyChangedCallback, null) { }
        public UIPropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback, CoerceValueCallback coerceValueCallback) : base(defaultValue, propertyChangedCallback, coerceValueCallback) { }
        public UIPropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback, CoerceValueCallback coerceValueCallback, bool isAnimationProhibited) : base(defaultValue, propertyChangedCallback, coerceValueCallback) { }
    }
}
