/*
 * Modal prompt that shows a message and hands back the typed text through Input. OK is refused
 * with a message while the text is empty or whitespace.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA
{
    public partial class InputDialog : Window
    {
        public string Input { get { return txtInput.Text; } }
        
        public InputDialog(string message, string caption)
            : this(message, caption, null)
        {}

        public InputDialog(string message, string caption, string suggestedInput)
        {
            InitializeComponent();
            
            this.Title = caption;
            lblMessage.Text = message;
            
            if (suggestedInput != null)
            {
                // The suggestion is selected, so typing replaces it and does not append to it.
                txtInput.Text = suggestedInput;
                txtInput.SelectAll();
            }
            
            txtInput.Focus();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtInput.Text))
            {
                MessageBox.Show(ObdaLio.Properties.Resources.InputCannotBeEmpty);
            }
            else
            {
                // Setting DialogResult on a modal window also closes it.
                DialogResult = true;
            }
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // After the first render the window stops sizing to its content, so later content
            // changes leave its size alone and the user can resize it.
            this.SizeToContent = System.Windows.SizeToContent.Manual;
        }
    }
}
