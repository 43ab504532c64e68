/*
 * Pairs a ColorButton (btnColor) with an editable dropdown of the named colors in
 * System.Windows.Media.Colors; SelectedColor simply forwards to the button. On load the dropdown
 * is filled by reflection and the name matching the current color is preselected. A chosen name or
 * typed text goes through SetColor, which parses it with ColorConverter. Selection change and
 * Return show "Invalid color" when parsing fails, while losing focus instead puts the button's
 * current color back into the dropdown.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ObdaLio
{
    public partial class ColorButtonText : UserControl
    {
        [System.ComponentModel.Description("The selected color"),
        System.ComponentModel.Category("Content")]
        public SolidColorBrush SelectedColor
        {
            get { return btnColor.SelectedColor; }
            set { btnColor.SelectedColor = value; }
        }

        public ColorButtonText()
        {
            InitializeComponent();
        }

        private void ColorButtonText_Loaded(object sender, RoutedEventArgs e)
        {
            // Every public static property of Colors is listed by name. When several names share a
            // value, such as Aqua and Cyan, the loop keeps going, so the last matching name ends
            // up selected.
            var prop = typeof(System.Windows.Media.Colors).GetProperties(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);

            foreach (var p in prop)
            {
                ddColors.Items.Add(p.Name);
                if ((System.Windows.Media.Color)p.GetValue(null, null) == this.SelectedColor.Color)
                {
                    ddColors.SelectedItem = p.Name;
                }
            }
        }

        private void SetColor()
        {
            // A null SelectedItem means the user typed free text. A missing "#" is added, so
            // "FF0000" becomes "#FF0000" before parsing.
            if (ddColors.SelectedItem == null)
            {
                string colorstr = ddColors.Text;
                if (!colorstr.StartsWith("#"))
                {
                    colorstr = "#" + colorstr;
                }

                btnColor.SelectedColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(colorstr));
            }
            else
            {
                // Item texts are Colors property names, which ColorConverter accepts as known
                // color names.
                btnColor.SelectedColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(ddColors.SelectedItem.ToString()));
            }
        }

        private void ddColors_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // SelectionChanged also fires when the selection is cleared; this guard skips
                // parsing in that case.
                if (ddColors.SelectedItem != null)
                {
                    SetColor();
                }
            }
            catch
            {
                MessageBox.Show("Invalid color");
            }
        }

        private void ddColors_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                try
                {
                    SetColor();
                }
                catch
                {
                    MessageBox.Show("Invalid color");
                }
            }
        }

        private void ddColors_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                SetColor();
            }
            catch
            {
                // On a parse failure the display is reverted to the button's current color: its
                // name if it is in the list, otherwise its hex text.
                var name = GetColorName(btnColor.SelectedColor.Color);
                if (ddColors.Items.Contains(name))
                {
                    ddColors.SelectedItem = name;
                }
                else
                {
                    ddColors.Text = name;
                }
            }
        }

        /// <summary>
        /// Returns the first Colors property whose value equals the color. With no match it falls
        /// back to Color.ToString, which gives a hex form such as #FF123456.
        /// </summary>
        private string GetColorName(Color color)
        {
            var prop = typeof(System.Windows.Media.Colors).GetProperties(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);

            foreach (var p in prop)
            {
                if ((System.Windows.Media.Color)p.GetValue(null, null) == color)
                {
                    return p.Name;
                }
            }

            return color.ToString();
        }
    }
}
