using System.Collections;
using System.Linq;
using System.Windows;
using ObdaLio;

namespace LORRIRIA.Controls
{
    /// <summary>Lets the user pick one or more items of a list (contacts, math channels, statistics ...).</summary>
    public partial class ListSelectionDialog : IconlessWindow
    {
        public ListSelectionDialog(IEnumerable items, string title, bool sort = true)
        {
            InitializeComponent();
            Title = title;
            // Sorting compares each item's ToString text with the current culture's string
            // comparison.
            lstItems.ItemsSource = sort ? items.Cast<object>().OrderBy(a => a.ToString()).ToList() : items.Cast<object>().ToList();
        }

        /// <summary>The items chosen.</summary>
        public IList SelectedItems
        {
            get { return lstItems.SelectedItems; }
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // OK with nothing selected does nothing, and the dialog stays open.
            if (lstItems.SelectedItems.Count > 0)
                DialogResult = true;
        }
    }
}
