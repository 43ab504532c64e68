/*
 * A user control that shows a color swatch and exposes the chosen brush through the SelectedColor
 * dependency property. The color can be set in two ways: by picking from a gallery inside a popup,
 * or through a ColorPickerDialog opened from a menu item. The constructor replaces two ribbon
 * library strings before the control is built. A preview mouse-down handler closes the popup when
 * a click lands outside it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ActiproSoftware.Products.Ribbon;
using ActiproSoftware.Windows.Controls.ColorSelection;

namespace ObdaLio
{
    public partial class ColorButton : UserControl
    {
        /// <summary>
        /// Defaults to white. The type is SolidColorBrush, so any brush reaching SelectedColor
        /// through an 'as' cast becomes null if it is some other brush kind.
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty =
            DependencyProperty.Register("SelectedColor", typeof(SolidColorBrush), typeof(ColorButton),
            new UIPropertyMetadata(Brushes.White));

        public static readonly DependencyProperty DefaultColorProperty =
            DependencyProperty.Register("DefaultColor", typeof(SolidColorBrush), typeof(ColorButton),
                                        new UIPropertyMetadata(Brushes.White));

        [System.ComponentModel.Description("The selected color"),
        System.ComponentModel.Category("Content")]
        public SolidColorBrush SelectedColor
        {
            get { return (SolidColorBrush)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        [System.ComponentModel.Description("The selected color"),
                System.ComponentModel.Category("Content")]
        public SolidColorBrush DefaultColor
        {
            get { return (SolidColorBrush)GetValue(DefaultColorProperty); }
            set { SetValue(DefaultColorProperty, value); }
        }

        private int[] _customColors;

        public ColorButton()
        {
            // Runs before InitializeComponent, so the replacement "darker" and "lighter" strings
            // are already registered when the control's content is created.
            ActiproSoftware.Products.Ribbon.SR.SetCustomString(SRName.RibbonGalleryColorPickerStandardDarkerColorCommand.ToString(), Properties.Resources.Darker);
            ActiproSoftware.Products.Ribbon.SR.SetCustomString(SRName.RibbonGalleryColorPickerStandardLighterColorCommand.ToString(), Properties.Resources.Lighter);
            InitializeComponent();
        }

        private void self_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Keeps a 3-pixel margin on each side, so for example a 30x20 control gives a 24x14
            // swatch.
            rectColor.Height = this.Height - 6;
            rectColor.Width = this.Width - 6;
        }

        private void btn_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // close the popup if user now clicks outside of it (hence preview and not mouse up)

            if (popup.IsOpen)
            {
                // The click position is taken relative to the popup's child. The click counts as
                // inside only when 0 <= X <= ActualWidth and 0 <= Y <= ActualHeight. For example,
                // with a 200x150 child, a click at (210, 40) fails the X test and closes the
                // popup.
                var posPopup = e.GetPosition((IInputElement)popup.Child);

                FrameworkElement popupsize = popup.Child as FrameworkElement;
                var inPopup = IsInRange(posPopup.X, 0, popupsize.ActualWidth) && IsInRange(posPopup.Y, 0, popupsize.ActualHeight);
                
                if(!inPopup)
                    popup.IsOpen = false;
            }
        }

        private bool IsInRange(double value, double min, double max)
        {
            return value >= min && value <= max;
        }

        private void ColorPickerGallery_ItemClick(object sender, ActiproSoftware.Windows.ObjectItemRoutedEventArgs e)
        {
            // If the clicked item is not a SolidColorBrush, the 'as' cast stores null.
            SelectedColor = e.Item as SolidColorBrush;
            popup.IsOpen = false;
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // The dialog starts at the current color. Only an OK result (true) replaces
            // SelectedColor; Cancel or closing returns false or null, and the color stays
            // unchanged.
            ColorPickerDialog dlg = new ColorPickerDialog(this.SelectedColor.Color);
            bool? showdialog = dlg.ShowDialog();

            if (showdialog.GetValueOrDefault())
            {
                var brush = dlg.SelectedColorBrush as SolidColorBrush;
                SelectedColor = brush;
            }
        }
    }
}
