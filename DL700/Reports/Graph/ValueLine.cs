/*
 * Draws a horizontal graph line for one value in a chosen Unit, held both as a rounded display
 * value and as a normalised graph position. Changing Unit can rebuild the default brush from the
 * unit's colour. Once a report is attached, it also recomputes precision, resolution and number
 * format, then refreshes label text and placement. Round relies on UpdatePrecisionResolution
 * having run first. IsVisible combines the subclass-set CanBeVisible flag with the user's own
 * choice.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows.Controls;
using System.Windows.Media;
using VelleNix.Units;
using LORRIRIA.Reports.DSViewStates;

namespace LORRIRIA.Reports.Graph
{
    public abstract class ValueLine : GraphLine
    {
        private string _fullLabel = string.Empty;

        private Unit _unit;

        private double _displayValue;

        private bool _canBeVisible;

        private int _precision;

        private double _resolution;

        private bool _useDefaultColor = true;

        private SolidColorBrush _defaultBrush = new SolidColorBrush(Colors.Black);

        private string _valueFormat = "0.000";

        public ValueLine()
        {
        }

        /// <summary>
        /// Entries are scanned instead of read with GetBoolean directly, so a stream without a
        /// UseDefaultColor entry keeps the default true instead of throwing a
        /// SerializationException.
        /// </summary>
        protected ValueLine(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            foreach (SerializationEntry serializationEntry in info)
            {
                switch (serializationEntry.Name)
                {
                    case nameof(UseDefaultColor):
                        UseDefaultColor = info.GetBoolean(serializationEntry.Name);

                        break;
                }
            }
        }

        protected double DisplayValue
        {
            get { return _displayValue; }
        }

        protected SolidColorBrush DefaultBrush
        {
            get { return _defaultBrush; }
            set
            {
                if (_defaultBrush == value)
                    return;

                _defaultBrush = value;
                OnPropertyChanged(nameof(DefaultBrush));
                OnPropertyChanged(nameof(IsVisible));
            }
        }

        public Unit Unit
        {
            get { return _unit; }
            set
            {
                // Matches decides equality, so an equivalent unit raises no events. OnUnitChanged
                // runs before the notifications, so listeners already see the new brush and label.
                if (_unit.Matches(value))
                    return;

                Unit oldValue = _unit;
                _unit = value;

                OnUnitChanged(oldValue, _unit);

                OnPropertyChanged(nameof(Unit));
                OnPropertyChanged(nameof(IsVisible));
            }
        }

        public bool UseDefaultColor
        {
            get { return _useDefaultColor; }
            set
            {
                if (_useDefaultColor == value) return;
                _useDefaultColor = value;

                OnPropertyChanged(nameof(UseDefaultColor));
                OnPropertyChanged(nameof(IsVisible));
            }
        }

        protected bool CanBeVisible
        {
            get { return _canBeVisible; }
            set
            {
                if (_canBeVisible == value) return;
                _canBeVisible = value;

                OnPropertyChanged(nameof(CanBeVisible));
                OnPropertyChanged(nameof(IsVisible));
                UpdateLabelPlacement();
            }
        }

        /// <summary>
        /// Sealed so subclasses steer visibility only through CanBeVisible; the line shows only
        /// when both it and IsUserVisible are true.
        /// </summary>
        public sealed override bool IsVisible
        {
            get { return _canBeVisible && IsUserVisible; }
        }

        protected override Orientation Orientation
        {
            get { return Orientation.Horizontal; }
        }

        protected abstract int GetPrecision();

        protected override SolidColorBrush GetBrush()
        {
            if (UseDefaultColor)
                return DefaultBrush;

            return base.GetBrush();
        }

        protected virtual void OnUnitChanged(Unit oldUnit, Unit newUnit)
        {
            if (UseDefaultColor)
            {
                // The colour comes from the new unit with alpha forced to 255. LineBrush is seeded
                // only when none is set, so an explicitly assigned brush is kept.
                var color = _unit.Color;
                DefaultBrush = new SolidColorBrush(Color.FromArgb(255, color.R, color.G, color.B));
                if (LineBrush == null)
                    LineBrush = _defaultBrush;
            }

            // Without a report, the rounding parameters and layout are left as they are;
            // ProcessReportAttached later sets precision and resolution only.
            if (Report != null)
            {
                UpdatePrecisionResolution();
                UpdateLabelText();
                UpdateLinePlacement();
                UpdateLabelPlacement();
            }
        }

        protected void OnDisplayValueChanged(double value)
        {
            // The raw value is stored even without a report and is rounded only once one is
            // attached and resolution has been set.
            _displayValue = value;

            if (Report != null)
            {
                _displayValue = Round(_displayValue);

                UpdateLabelText();
                UpdateLinePlacement();
                UpdateLabelPlacement();
            }
        }

        protected override void ProcessLineValue(double value)
        {
            // This is the inverse of GetNormalizedValue: the normalised graph value is converted
            // back through the normaliser for the unit's base, then snapped to the resolution.
            _displayValue = Report.Normaliser[Unit.Base].Denormalise(value);
            _displayValue = Round(_displayValue);
        }

        protected override double GetNormalizedValue()
        {
            if (Unit != null && Report.Normaliser.ContainsUnit(Unit))
            {
                return Report.Normaliser[Unit.Base].Normalise(_displayValue);
            }

            return double.NaN;
        }

        protected sealed override string GetFullLabel()
        {
            if (Unit == null)
            {
                return DisplayLabel;
            }

            // Yields "value unit" when DisplayLabel is blank, or "DisplayLabel: value unit"
            // otherwise, with the value formatted by the precision-derived format.
            string valueText = string.Format("{0} {1}", string.Format(_valueFormat, _displayValue), Unit.Label);

            if (string.IsNullOrWhiteSpace(DisplayLabel))
                return valueText;

            return string.Format("{0}: {1}", DisplayLabel, valueText);
        }

        protected double Round(double value)
        {
            // Snaps to the resolution grid, then rounds to the precision to strip floating error
            // from the multiply: with resolution 0.1 and precision 1, 0.29 gives 2.9 rounded to 3,
            // and 3 × 0.1 = 0.30000000000000004 becomes 0.3. Midpoints round to even. While
            // resolution is still 0, the result is NaN.
            return Math.Round(Math.Round(value / _resolution) * _resolution, _precision);
        }

        /// <summary>
        /// Copies the provider's LineBrush into DefaultBrush. The nameof yields just "IsVisible",
        /// so any IsVisible change from the provider matches too, and senders that are not
        /// providers are ignored.
        /// </summary>
        protected void provider_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            DataGraphProvider provider = sender as DataGraphProvider;

            if (provider != null)
            {
                switch (e.PropertyName)
                {
                    case nameof(DataGraphProvider.LineBrush):
                    case nameof(SingleChannelCalculatedValueLine.IsVisible):
                        DefaultBrush = provider.LineBrush;
                        break;
                }
            }
        }

        protected void DefaultChannel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(Unit)))
            {
                UpdateLinePlacement();
                UpdateLabelPlacement();
            }
        }

        protected void UpdatePrecisionResolution()
        {
            _precision = GetPrecision();
            _resolution = GetResolution(_precision);
            _valueFormat = ViewStateBase.GetValueStringFormat(_precision);
        }

        /// <summary>
        /// Returns 10 to the minus precision: precision 3 gives 0.001, and precision 0 gives 1.
        /// </summary>
        protected virtual double GetResolution(double precision)
        {
            double p = 10;
            return Math.Pow(p, -precision);
        }

        protected override void ProcessReportAttached()
        {
            UpdatePrecisionResolution();
        }

        public override string ToString()
        {
            return Name;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Only UseDefaultColor is added on top of the base data, and the serialization
            // constructor reads it back under the same name.
            base.GetObjectData(info, context);

            info.AddValue(nameof(UseDefaultColor), UseDefaultColor);
        }

        /// <summary>
        /// A null other, including any non-ValueLine passed through CompareTo(object), returns -1
        /// so this line sorts first; otherwise the order is the culture-sensitive comparison of
        /// Name.
        /// </summary>
        public int CompareTo(ValueLine other)
        {
            if (other == null)
                return -1;

            return this.Name.CompareTo(other.Name);
        }

        public override int CompareTo(object obj)
        {
            return CompareTo(obj as ValueLine);
        }
    }
}
