/*
 * Edits a license key split across four text boxes of five characters each and exposes the joined
 * key as the bindable LicenseKey property. Typing upper-cases the text, moves focus forward when a
 * box fills and back when it empties, and then rebuilds LicenseKey from all boxes. Setting
 * LicenseKey from outside splits it back into the boxes. The isChanging flag keeps these two
 * directions from triggering each other. Pasting, through the paste handler or the Ctrl+V command,
 * fills the boxes only from a 23-character string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ObdaLio
{
    /// <summary>
    /// Interaction logic for LicenseInputBox.xaml
    /// </summary>
    public partial class LicenseInputBox : UserControl
    {
        private const int CHARS_PER_BOX = 5;

        /// <summary>
        /// Each change to this property, whether from a binding or from UpdateLicenseKey, runs
        /// Changed, which redistributes the value into the boxes.
        /// </summary>
        public static readonly DependencyProperty LicenseKeyProperty = DependencyProperty.Register("LicenseKey", typeof(string), typeof(LicenseInputBox), new UIPropertyMetadata(string.Empty, new PropertyChangedCallback(Changed)));

        private List<TextBox> boxArray;
        /// <summary>
        /// Set while Changed or tbTextChanged is writing to the boxes or to LicenseKey, so that
        /// each one returns at once when the other re-enters it.
        /// </summary>
        private bool isChanging = false;   // used to avoid double processing!

        public bool IsValid
        {
            // With four boxes the key is complete only at exactly 20 characters. Any box holding
            // fewer than five characters leaves the joined key below that.
            get { return LicenseKey.Length == this.boxArray.Count * CHARS_PER_BOX; }
        }

        public LicenseInputBox()
        {
            InitializeComponent();
           
            // The order of this list decides which box gets which slice of the key and where focus
            // moves next.
            boxArray = new List<TextBox>() { this.tb0, this.tb1, this.tb2, this.tb3 };

            //set AddPastingHandler to all textboxes
            foreach (TextBox tb in boxArray)
            {
                DataObject.AddPastingHandler(tb, this.OnPaste);
            }
        }

        /// <summary>
        /// Only text data is taken. The pasted string goes to Paste, which ignores anything that is
        /// not 23 characters long.
        /// </summary>
        private void OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            // perform paste logic here, set e.Handled to true, 
            // if you want to prevent regular, standard paste behaviour

            if (!e.SourceDataObject.GetDataPresent(DataFormats.Text, true))
                return;

            string text = e.SourceDataObject.GetData(System.Windows.DataFormats.Text) as string;
            this.Paste(text);

            // also you can completely override pasting behaviour
            // by setting e.Handled = true;
            e.Handled = true;
        }

        public string LicenseKey
        {
            get { return (string)GetValue(LicenseKeyProperty); }
            set { SetValue(LicenseKeyProperty, value); }
        }

        #region Dependency Properties
        private static void Changed(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            string licenseKey = e.NewValue as string;
            LicenseInputBox licInputBox = sender as LicenseInputBox;      
            // Returns at once when the change came from the control's own typing, because the
            // boxes already hold that text.
            if (licInputBox.isChanging)
                return;
               
            foreach (TextBox tb in licInputBox.boxArray)
            {
                tb.Text = string.Empty;
            }

            // A null value only clears the boxes.
            if (licenseKey == null)
                return;
            
            try
            {
                licInputBox.isChanging = true;

                // Example: the 12-character key ABCDEFGHIJKL gives tb0 ABCDE, tb1 FGHIJ and tb2
                // KL, and leaves tb3 empty. Characters beyond the 20th are left out.
                foreach (TextBox tb in licInputBox.boxArray)
                {
                    tb.Text = string.Empty;
                    if (licenseKey.Length > 0)
                    {
                        // Takes up to five characters and then drops what was taken from the front
                        // of the remaining key.
                        tb.Text = licenseKey.Substring(0, Math.Min(licenseKey.Length, CHARS_PER_BOX));
                        if (licenseKey.Length > tb.Text.Length)
                        {
                            licenseKey = licenseKey.Substring(tb.Text.Length);
                        }
                        else
                        {
                            licenseKey = string.Empty;
                        }
                    }
                }                
            }
            finally
            {
                licInputBox.isChanging = false;
            }
        }
        #endregion

        /// <summary>
        /// Setting Text resets the caret, so its position is saved and restored to keep typing in
        /// place.
        /// </summary>
        private void ValidateTextBox(TextBox sender)
        {
            int pos = sender.SelectionStart;
            sender.Text = sender.Text.ToUpper();
            sender.SelectionStart = pos;
        }

        /// <summary>
        /// Runs for every text change in any box. The guard also ignores the changes this method
        /// causes itself through upper-casing and focus moves.
        /// </summary>
        private void tbTextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.isChanging)
                return;

            try
            {
                this.isChanging = true;
                TextBox tb = sender as TextBox;
                ValidateTextBox(tb);

                // A full box sends focus to the next box with its text selected, so further typing
                // overwrites it. The last box, at index 3, has no next box.
                if (tb.Text.Length == CHARS_PER_BOX)
                {
                    int position = boxArray.IndexOf(tb);
                    if (position < 3)
                    {
                        boxArray[position + 1].Focus();
                        boxArray[position + 1].SelectAll();
                    }
                }

                // An emptied box moves focus back to the previous box with the caret at its end,
                // so backspacing continues there.
                if (tb.Text.Length == 0)
                {
                    int position = boxArray.IndexOf(tb);
                    if (position > 0)
                    {
                        boxArray[position - 1].Focus();
                        boxArray[position - 1].SelectionStart = boxArray[position - 1].Text.Length;
                    }
                }
                UpdateLicenseKey();
            }
            finally
            {
                this.isChanging = false;
            }
        }

        /// <summary>
        /// Spaces at the ends of each box are dropped before joining. The result is written to
        /// LicenseKey while isChanging is still set, so Changed does not rewrite the boxes.
        /// </summary>
        private void UpdateLicenseKey()
        {
            string licenseKey = string.Empty;
            foreach (TextBox tb in boxArray)
            {
                licenseKey += tb.Text.Trim();
            }
            LicenseKey = licenseKey;
        }

        /// <summary>
        /// Expects four five-character groups separated by single characters, for example
        /// ABCDE-FGHIJ-KLMNO-PQRST. The groups start at 0, 6, 12 and 18, and the characters at 5,
        /// 11 and 17 are skipped. Each assignment goes through tbTextChanged, which upper-cases the
        /// text and updates LicenseKey.
        /// </summary>
        private void Paste(string toPaste)
        {
            if (toPaste.Length == 23)
            {
                this.tb0.Text = toPaste.Substring(0, 5);
                this.tb1.Text = toPaste.Substring(6, 5);
                this.tb2.Text = toPaste.Substring(12, 5);
                this.tb3.Text = toPaste.Substring(18, 5);
            }
        }

        #region Paste (CTRL+V)
        private void CommandBinding_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            // Reads the clipboard text directly, without the paste handler.
            Paste(System.Windows.Clipboard.GetText());
        }
        #endregion
    }
}
