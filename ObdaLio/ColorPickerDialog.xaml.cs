/*
 * Modal dialog that lets the user pick a color, seeded with a starting color. The static
 * ShowDialog builds and runs the window, then reads back the color that Button_Click stored before
 * closing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ObdaLio
{
    public partial class ColorPickerDialog : Window
    {
        public System.Windows.Media.Color SelectedColor { get; private set; }
        public System.Windows.Media.Brush SelectedColorBrush { get; private set; }

        public ColorPickerDialog(Color initialColor)
        {
            InitializeComponent();

            // Set the initial color
            this.spectrumColorPicker.SelectedColor = initialColor;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.SelectedColor = this.spectrumColorPicker.SelectedColor;
            // Forces full opacity, so any transparency from the picker is dropped: (128,10,20,30)
            // becomes (255,10,20,30).
            this.SelectedColor = Color.FromArgb(255, SelectedColor.R, SelectedColor.G, SelectedColor.B);
            this.SelectedColorBrush = new SolidColorBrush(SelectedColor);
            // Setting DialogResult on a modal window makes ShowDialog return this value.
            this.DialogResult = true;
            this.Close();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        public static bool? ShowDialog(Color initialColor, out Color selectedColor)
        {
            ColorPickerDialog dlg = new ColorPickerDialog(initialColor);
            bool? result = dlg.ShowDialog();
            // If the user cancels or closes the window (false or null), the caller gets the
            // initial color back.
            selectedColor = result == true ? dlg.SelectedColor : initialColor;
            return result;
        }
    }
}
