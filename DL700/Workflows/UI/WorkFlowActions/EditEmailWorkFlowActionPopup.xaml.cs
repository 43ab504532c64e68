/*
 * Edits the e-mail text of a bound send-email workflow action in a rich text box. The text is
 * stored as a XAML section and is read into the editor each time the data context changes. It is
 * written back when the editor loses focus. Entries chosen in a substitution list are inserted at
 * the caret by button click or double click.
 */
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using LORRIRIA.Workflows.WorkFlowActions;

namespace LORRIRIA.Workflows.UI.WorkFlowActions
{
    /// <summary>
    /// Interaction logic for EditEmailWorkFlowActionPopup.xaml
    /// </summary>
    public partial class EditEmailWorkFlowActionPopup : UserControl
    {
        public EditEmailWorkFlowActionPopup()
        {
            InitializeComponent();
            // The text is reloaded for each newly bound context. A context that is not a
            // send-email action is ignored by LoadEmailText.
            DataContextChanged += (s, e) => LoadEmailText();
        }

        /// <summary>Shows the action's e-mail text (a XAML section; plain inline text is wrapped in one) in the editor.</summary>
        private void LoadEmailText()
        {
            var action = DataContext as SendEmailWorkFlowAction;
            if (action == null)
                return;
            // Null text becomes an empty string, which is then wrapped as one empty paragraph.
            string xaml = action.EmailText ?? string.Empty;
            // For example, plain text Hello becomes a Section holding one Paragraph with Hello, so
            // the XAML loader accepts it.
            if (!xaml.TrimStart().StartsWith("<Section"))
                xaml = "<Section xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"><Paragraph>" + xaml + "</Paragraph></Section>";
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(xaml)))
                new TextRange(rtfEditor.Document.ContentStart, rtfEditor.Document.ContentEnd).Load(stream, DataFormats.Xaml);
            // Writing the text back at once means the action holds the editor's own section markup
            // even if the user never edits.
            SaveEmailText();
        }

        /// <summary>Keeps the edited text in the action, as the XAML section the action sends.</summary>
        private void SaveEmailText()
        {
            var action = DataContext as SendEmailWorkFlowAction;
            if (action == null)
                return;
            using (var stream = new MemoryStream())
            {
                // Saving the whole document range in the Xaml format produces the section markup
                // that LoadEmailText reads back unchanged.
                new TextRange(rtfEditor.Document.ContentStart, rtfEditor.Document.ContentEnd).Save(stream, DataFormats.Xaml);
                action.EmailText = Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private void rtfEditor_LostFocus(object sender, RoutedEventArgs e)
        {
            SaveEmailText();
        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is inserted when no substitution entry is selected.
            if (subsBox.SelectedValue != null)
            {
                InsertText(subsBox.SelectedValue.ToString());
            }
        }

        private void InsertText(string text)
        {
            // The text goes in at the start of the selection, and any selected text stays in
            // place. It reaches the action only on the next SaveEmailText.
            rtfEditor.Selection.Start.InsertTextInRun(text);
        }

        private void subsBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (subsBox.SelectedValue != null)
            {
                InsertText(subsBox.SelectedValue.ToString());
            }
        }
    }
}
