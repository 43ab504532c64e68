/*
 * Two user controls that pair a numeric edit box with a text label, exposing dependency properties
 * that XAML in the control's markup binds to. LabeledDoubleEditBox mirrors the DoubleEditBox's
 * value, format, range and step, taking their defaults from that editor's own property metadata so
 * an unset property behaves like the plain editor. Both controls keep the typed text clear of the
 * label by adjusting the edit box's right padding from the label's measured width. That padding is
 * computed on Loaded and again whenever the label resizes, because measured widths and template
 * parts exist only after layout.
 */
using System.Windows.Controls;
using System.Windows;
using ActiproSoftware.Windows.Controls.Editors;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for LabeledDoubleEditBox.xaml
    /// </summary>
    public partial class LabeledDoubleEditBox : UserControl
    {
        public LabeledDoubleEditBox()
        {
            InitializeComponent();
        }

        #region Variables

        /// <summary>
        /// The spinner is hidden unless a caller sets this; UpdateInputSize reserves extra room
        /// only when it is Visible.
        /// </summary>
        public static readonly DependencyProperty SpinnerVisibilityProperty = DependencyProperty.Register("SpinnerVisibility", typeof(SpinnerVisibility), typeof(LabeledDoubleEditBox), new PropertyMetadata(SpinnerVisibility.Hidden));
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(LabeledDoubleEditBox), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(nameof(Header), typeof(string), typeof(LabeledDoubleEditBox), new PropertyMetadata(string.Empty));
        /// <summary>
        /// Starts from DoubleEditBox's default value and binds two-way by default, so a plain
        /// binding in XAML writes edits back to the source.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(double?), typeof(LabeledDoubleEditBox), new FrameworkPropertyMetadata(ActiproSoftware.Windows.Controls.Editors.DoubleEditBox.ValueProperty.DefaultMetadata.DefaultValue) { BindsTwoWayByDefault = true });
        public static readonly DependencyProperty FormatProperty = DependencyProperty.Register(nameof(Format), typeof(string), typeof(LabeledDoubleEditBox), new PropertyMetadata(ActiproSoftware.Windows.Controls.Editors.DoubleEditBox.FormatProperty.DefaultMetadata.DefaultValue));
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(nameof(Minimum), typeof(double), typeof(LabeledDoubleEditBox), new PropertyMetadata(ActiproSoftware.Windows.Controls.Editors.DoubleEditBox.MinimumProperty.DefaultMetadata.DefaultValue));
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(nameof(Maximum), typeof(double), typeof(LabeledDoubleEditBox), new PropertyMetadata(ActiproSoftware.Windows.Controls.Editors.DoubleEditBox.MaximumProperty.DefaultMetadata.DefaultValue));
        public static readonly DependencyProperty SmallChangeProperty = DependencyProperty.Register(nameof(SmallChange), typeof(double), typeof(LabeledDoubleEditBox), new PropertyMetadata(ActiproSoftware.Windows.Controls.Editors.DoubleEditBox.SmallChangeProperty.DefaultMetadata.DefaultValue));

        #endregion Variables

        #region Properties

        /// <summary>The text shown before the box (what is entered).</summary>
        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        /// <summary>
        /// Read by UpdateInputSize only on load and on label resize, so changing it later does not
        /// update the padding until the label resizes.
        /// </summary>
        public SpinnerVisibility SpinnerVisibility
        {
            get { return (SpinnerVisibility)GetValue(SpinnerVisibilityProperty); }
            set { SetValue(SpinnerVisibilityProperty, value); }
        }


        /// <summary>
        /// Text of the label placed with the edit box; its measured width drives the edit box
        /// padding.
        /// </summary>
        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        
        public double? Value
        {
            get { return (double?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }


        public string Format
        {
            get { return (string)GetValue(FormatProperty); }
            set { SetValue(FormatProperty, value); }
        }


        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        
        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }


        public double SmallChange
        {
            get { return (double)GetValue(SmallChangeProperty); }
            set { SetValue(SmallChangeProperty, value); }
        }


        #endregion Properties

        #region Method

        private void UpdateInputSize()
        {
            // When the spinner is shown, the label's right padding is set to the spinner's width
            // so the label's text is not drawn under the spinner.
            if (this.SpinnerVisibility == ActiproSoftware.Windows.Controls.Editors.SpinnerVisibility.Visible)
            {
                Thickness lblPadding = txtLabel.Padding;
                // Looks up the spinner part inside the edit box's applied template, which is only
                // available once the control is loaded.
                lblPadding.Right = (txtEditBox.Template.FindName("PART_Spinner", txtEditBox) as FrameworkElement).ActualWidth;
                txtLabel.Padding = lblPadding;
            }

            // The edit box's right padding becomes the label's width without its right padding
            // plus 5; for a label 40 wide with 18 of right padding, that gives 27, leaving room
            // for the label's text.
            txtEditBox.Padding = new Thickness(txtEditBox.Padding.Left, txtEditBox.Padding.Top, txtLabel.ActualWidth - txtLabel.Padding.Right + 5, txtEditBox.Padding.Bottom);
        }

        #endregion Method

        #region Events

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // First sizing pass, when ActualWidth values and template parts are valid.
            UpdateInputSize();
        }

        private void txtLabel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Resizes before load are ignored; OnLoaded performs the first pass.
            if (this.IsLoaded)
                UpdateInputSize();
        }

        #endregion Events
    }

    public partial class LabeledInt32EditBox : UserControl
    {
        public LabeledInt32EditBox()
        {
            InitializeComponent();
        }

        #region Variables


        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(LabeledInt32EditBox), new PropertyMetadata(string.Empty));
        /// <summary>
        /// Value is typed as double? with a null default and binds two-way by default.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(double?), typeof(LabeledInt32EditBox), new FrameworkPropertyMetadata(null) { BindsTwoWayByDefault = true });

        #endregion Variables

        #region Properties
        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }


        public double? Value
        {
            get { return (double?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }


        #endregion Properties

        #region Method

        private void UpdateInputSize()
        {
            // Same padding rule as the double version, with no spinner to account for.
            txtEditBox.Padding = new Thickness(txtEditBox.Padding.Left, txtEditBox.Padding.Top, txtLabel.ActualWidth - txtLabel.Padding.Right + 5, txtEditBox.Padding.Bottom);
        }

        #endregion Method

        #region Events

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            UpdateInputSize();
        }

        private void txtLabel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (this.IsLoaded)
                UpdateInputSize();
        }

        #endregion Events
    }
}
