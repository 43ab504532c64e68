// Stand-in for ActiproSoftware.Windows.Controls.Editors (Actipro Editors, not to be had): text boxes that parse and
// hold a typed Value (double, Int32, TimeSpan, DateTime, date) within Minimum/Maximum, show it by Format, step it
// with a spinner (template part PART_Spinner) and, for dates, pick it from a calendar drop-down; a drop-down of an
// enumeration's values (EnumEditBox).
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;

namespace ActiproSoftware.Windows.Controls.Editors
{
    public enum SpinnerVisibility { Visible, Hidden }

    public abstract class EditBoxBase<T> : TextBox where T : struct, IComparable<T>
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(T?), typeof(EditBoxBase<T>),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((EditBoxBase<T>)d).OnValueChanged(), (d, v) => ((EditBoxBase<T>)d).Coerce((T?)v)));
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(T?), typeof(EditBoxBase<T>), new PropertyMetadata(null, Recoerce));
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(T?), typeof(EditBoxBase<T>), new PropertyMetadata(null, Recoerce));
        public static readonly DependencyProperty FormatProperty = DependencyProperty.Register("Format", typeof(string), typeof(EditBoxBase<T>),
            new PropertyMetadata(null, (d, e) => ((EditBoxBase<T>)d).ShowValue()));
        public static readonly DependencyProperty SpinnerVisibilityProperty = DependencyProperty.Register("SpinnerVisibility", typeof(SpinnerVisibility), typeof(EditBoxBase<T>),
            new PropertyMetadata(SpinnerVisibility.Visible, (d, e) => ((EditBoxBase<T>)d).ShowParts()));

        private static readonly ControlTemplate template = (ControlTemplate)XamlReader.Parse(
            "<ControlTemplate TargetType='TextBox' xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'>" +
            "<Border Background='{TemplateBinding Background}' BorderBrush='{TemplateBinding BorderBrush}' BorderThickness='{TemplateBinding BorderThickness}'><DockPanel>" +
            "<UniformGrid x:Name='PART_Spinner' Rows='2' DockPanel.Dock='Right'><RepeatButton x:Name='PART_Up' Content='&#x25B4;' FontSize='8' Padding='3,0'/><RepeatButton x:Name='PART_Down' Content='&#x25BE;' FontSize='8' Padding='3,0'/></UniformGrid>" +
            "<ToggleButton x:Name='PART_DropDown' DockPanel.Dock='Right' Content='&#x25BE;' Padding='3,0' Visibility='Collapsed'/>" +
            "<Popup x:Name='PART_Popup' StaysOpen='False' IsOpen='{Binding IsChecked, ElementName=PART_DropDown}'><Calendar x:Name='PART_Calendar'/></Popup>" +
            "<ScrollViewer x:Name='PART_ContentHost' Padding='{TemplateBinding Padding}' VerticalAlignment='Center'/></DockPanel></Border></ControlTemplate>");

        private bool showing;

        protected EditBoxBase()
        {
            Template = template;
            KeyDown += (s, e) => { if (e.Key == Key.Enter) Commit(); };
        }

        public event EventHandler ValueChanged;

        public T? Value { get { return (T?)GetValue(ValueProperty); } set { SetValue(ValueProperty, value); } }
        public T? Minimum { get { return (T?)GetValue(MinimumProperty); } set { SetValue(MinimumProperty, value); } }
        public T? Maximum { get { return (T?)GetValue(MaximumProperty); } set { SetValue(MaximumProperty, value); } }
        public string Format { get { return (string)GetValue(FormatProperty); } set { SetValue(FormatProperty, value); } }
        public SpinnerVisibility SpinnerVisibility { get { return (SpinnerVisibility)GetValue(SpinnerVisibilityProperty); } set { SetValue(SpinnerVisibilityProperty, value); } }

        protected CultureInfo Culture { get { return CultureInfo.CurrentCulture; } }

        /// <summary>The value written in <paramref name="text"/>, or null when it is not one.</summary>
        protected abstract T? Parse(string text);
        protected abstract string ToText(T value);
        /// <summary>The value one spinner step up (<paramref name="steps"/> = 1) or down (-1).</summary>
        protected abstract T Step(T value, int steps);

        private static void Recoerce(DependencyObject d, DependencyPropertyChangedEventArgs e) { d.CoerceValue(ValueProperty); }

        private object Coerce(T? value)
        {
            if (value.HasValue && Minimum.HasValue && value.Value.CompareTo(Minimum.Value) < 0) return Minimum;
            if (value.HasValue && Maximum.HasValue && value.Value.CompareTo(Maximum.Value) > 0) return Maximum;
            return value;
        }

        private void OnValueChanged()
        {
            ShowValue();
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        private void ShowValue()
        {
            showing = true;
            Text = Value.HasValue ? ToText(Value.Value) : string.Empty;
            showing = false;
        }

        /// <summary>Takes the typed text as the value; text that is no value empties it, or is undone when a valid value is required.</summary>
        protected void Commit()
        {
            if (showing) return;
            T? parsed = string.IsNullOrWhiteSpace(Text) ? null : Parse(Text.Trim());
            if (parsed.HasValue || !RequiresValidValue) Value = parsed;
            ShowValue();
        }

        protected virtual bool RequiresValidValue { get { return false; } }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            Commit();
            base.OnLostFocus(e);
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            if (!IsKeyboardFocusWithin || SpinnerVisibility != SpinnerVisibility.Visible) return;
            Spin(e.Delta > 0 ? 1 : -1);
            e.Handled = true;
        }

        private void Spin(int steps)
        {
            Commit();
            Value = Value.HasValue ? Step(Value.Value, steps) : Minimum ?? default(T);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ((ButtonBase)GetTemplateChild("PART_Up")).Click += (s, e) => Spin(1);
            ((ButtonBase)GetTemplateChild("PART_Down")).Click += (s, e) => Spin(-1);
            var calendar = (System.Windows.Controls.Calendar)GetTemplateChild("PART_Calendar");
            calendar.SelectedDatesChanged += (s, e) => { if (calendar.SelectedDate.HasValue) OnDatePicked(calendar.SelectedDate.Value); ((ToggleButton)GetTemplateChild("PART_DropDown")).IsChecked = false; };
            ShowParts();
            ShowValue();
        }

        protected virtual void OnDatePicked(DateTime date) { }

        protected virtual Visibility DropDownVisibility { get { return Visibility.Collapsed; } }

        protected void ShowParts()
        {
            var spinner = GetTemplateChild("PART_Spinner") as UIElement;
            if (spinner == null) return;
            spinner.Visibility = SpinnerVisibility == SpinnerVisibility.Visible ? Visibility.Visible : Visibility.Collapsed;
            ((UIElement)GetTemplateChild("PART_DropDown")).Visibility = DropDownVisibility;
        }

        /// <summary>The number at the start of the text (the format may add a unit after it).</summary>
        protected static string Number(string text) { return Regex.Match(text, @"[-+]?[\d.,]*\d([eE][-+]?\d+)?").Value; }
    }

    public class DoubleEditBox : EditBoxBase<double>
    {
        public static readonly DependencyProperty SmallChangeProperty = DependencyProperty.Register("SmallChange", typeof(double), typeof(DoubleEditBox), new PropertyMetadata(1.0));

        public double SmallChange { get { return (double)GetValue(SmallChangeProperty); } set { SetValue(SmallChangeProperty, value); } }

        protected override double? Parse(string text)
        {
            double value;
            return double.TryParse(Number(text), NumberStyles.Float | NumberStyles.AllowThousands, Culture, out value) ? value : (double?)null;
        }

        protected override string ToText(double value) { return value.ToString(Format, Culture); }
        protected override double Step(double value, int steps) { return value + steps * SmallChange; }
    }

    public class Int32EditBox : EditBoxBase<int>
    {
        protected override int? Parse(string text)
        {
            int value;
            return int.TryParse(Number(text), NumberStyles.Integer | NumberStyles.AllowThousands, Culture, out value) ? value : (int?)null;
        }

        protected override string ToText(int value) { return value.ToString(Format, Culture); }
        protected override int Step(int value, int steps) { return value + steps; }
    }

    public class TimeSpanEditBox : EditBoxBase<TimeSpan>
    {
        protected override TimeSpan? Parse(string text)
        {
            TimeSpan value;
            if (Format != null && TimeSpan.TryParseExact(text, Format, Culture, out value)) return value;
            return TimeSpan.TryParse(text, Culture, out value) ? value : (TimeSpan?)null;
        }

        protected override string ToText(TimeSpan value)
        {
            try { return value.ToString(Format, Culture); }
            catch (FormatException) { return value.ToString(); }  // a format that is no TimeSpan pattern
        }

        /// <summary>
        /// A spin here always moves the whole value by one minute, wherever the caret is; Actipro's
        /// parts-based TimeSpanEditBox spins the part of the value that the caret is in.
        /// </summary>
        protected override TimeSpan Step(TimeSpan value, int steps) { return value + TimeSpan.FromMinutes(steps); }
    }

    public class DateTimeEditBox : EditBoxBase<DateTime>
    {
        public static readonly DependencyProperty MaskProperty = DependencyProperty.Register("Mask", typeof(string), typeof(DateTimeEditBox));
        public static readonly DependencyProperty RequireValidValueProperty = DependencyProperty.Register("RequireValidValue", typeof(bool), typeof(DateTimeEditBox));
        public static readonly DependencyProperty CommandButtonVisibilityProperty = DependencyProperty.Register("CommandButtonVisibility", typeof(Visibility), typeof(DateTimeEditBox),
            new PropertyMetadata(Visibility.Collapsed, (d, e) => ((DateTimeEditBox)d).ShowParts()));

        /// <summary>The pattern of typed input (a date/time format string), tried after <see cref="EditBoxBase{T}.Format"/>.</summary>
        public string Mask { get { return (string)GetValue(MaskProperty); } set { SetValue(MaskProperty, value); } }
        public bool RequireValidValue { get { return (bool)GetValue(RequireValidValueProperty); } set { SetValue(RequireValidValueProperty, value); } }
        /// <summary>Whether the calendar drop-down button shows.</summary>
        public Visibility CommandButtonVisibility { get { return (Visibility)GetValue(CommandButtonVisibilityProperty); } set { SetValue(CommandButtonVisibilityProperty, value); } }

        protected override bool RequiresValidValue { get { return RequireValidValue; } }
        protected override Visibility DropDownVisibility { get { return CommandButtonVisibility; } }

        /// <summary>The .NET pattern of <see cref="EditBoxBase{T}.Format"/>; "MediumDate" is day, short month name and year.</summary>
        private string Pattern { get { return Format == "MediumDate" ? "d MMM yyyy" : Format; } }

        protected override DateTime? Parse(string text)
        {
            DateTime value;
            foreach (string pattern in new[] { Pattern, Mask })
                if (pattern != null && DateTime.TryParseExact(text, pattern, Culture, DateTimeStyles.AllowWhiteSpaces, out value)) return value;
            return DateTime.TryParse(text, Culture, DateTimeStyles.AllowWhiteSpaces, out value) ? value : (DateTime?)null;
        }

        protected override string ToText(DateTime value) { return value.ToString(Pattern, Culture); }
        /// <summary>
        /// A spin here always moves the value by whole days, wherever the caret is; Actipro's
        /// parts-based DateTimeEditBox spins the part of the date or time that the caret is in.
        /// </summary>
        protected override DateTime Step(DateTime value, int steps) { return value.AddDays(steps); }
        protected override void OnDatePicked(DateTime date) { Value = date.Date + (Value ?? date).TimeOfDay; }
    }

    /// <summary>A <see cref="DateTimeEditBox"/> for dates (no time of day).</summary>
    public class DateEditBox : DateTimeEditBox
    {
        public DateEditBox() { Format = "d"; CommandButtonVisibility = Visibility.Visible; }

        protected override DateTime? Parse(string text) { return base.Parse(text)?.Date; }
        protected override void OnDatePicked(DateTime date) { Value = date.Date; }
    }

    /// <summary>Picks one value of <see cref="EnumType"/>; setting <see cref="UseDisplayAttributes"/> again re-reads the shown names.</summary>
    public class EnumEditBox : ComboBox
    {
        public static readonly DependencyProperty UseDisplayAttributesProperty = DependencyProperty.Register("UseDisplayAttributes", typeof(bool), typeof(EnumEditBox),
            new PropertyMetadata(true, (d, e) => ((EnumEditBox)d).Items.Refresh()));

        private Type enumType;

        public Type EnumType
        {
            get { return enumType; }
            // The items are the enumeration's raw values, shown by their ToString names whether or
            // not UseDisplayAttributes is set, since nothing here reads DisplayAttribute;
            // Actipro's EnumEditBox shows the DisplayAttribute names when that flag is set.
            set { enumType = value; ItemsSource = Enum.GetValues(value); SelectedIndex = 0; }
        }

        public bool UseDisplayAttributes { get { return (bool)GetValue(UseDisplayAttributesProperty); } set { SetValue(UseDisplayAttributesProperty, value); } }

        public object Value { get { return SelectedItem; } set { SelectedItem = value; } }

        public event EventHandler ValueChanged;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
