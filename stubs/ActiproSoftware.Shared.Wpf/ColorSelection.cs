// Stand-in for ActiproSoftware.Windows.Controls.ColorSelection (Actipro Shared, not to be had): a colour picker that
// shows the selected colour and red/green/blue sliders to change it.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ActiproSoftware.Windows.Controls.ColorSelection
{
    public class SpectrumColorPicker : ContentControl
    {
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register("SelectedColor", typeof(Color), typeof(SpectrumColorPicker),
            new FrameworkPropertyMetadata(Colors.White, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((SpectrumColorPicker)d).ShowColor()));

        private readonly Rectangle preview = new Rectangle { Height = 40, Margin = new Thickness(2) };
        private readonly Slider[] sliders = new Slider[3];
        private bool updating;

        public SpectrumColorPicker()
        {
            var panel = new StackPanel();
            panel.Children.Add(preview);
            for (int i = 0; i < 3; i++)
            {
                sliders[i] = new Slider { Maximum = 255, Margin = new Thickness(2), ToolTip = "RGB"[i].ToString() };
                sliders[i].ValueChanged += (s, e) => { if (!updating) SelectedColor = Color.FromArgb(SelectedColor.A, (byte)sliders[0].Value, (byte)sliders[1].Value, (byte)sliders[2].Value); };
                panel.Children.Add(sliders[i]);
            }
            Content = panel;
            ShowColor();
        }

        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        private void ShowColor()
        {
            Color c = SelectedColor;
            updating = true;
            sliders[0].Value = c.R; sliders[1].Value = c.G; sliders[2].Value = c.B;
            updating = false;
            preview.Fill = new SolidColorBrush(c);
        }
    }
}
