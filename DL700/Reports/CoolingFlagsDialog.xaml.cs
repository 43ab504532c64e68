using System.Linq;
using System.Windows;
using ObdaLio;
using LORRIRIA.Properties;

namespace LORRIRIA.Reports
{
    /// <summary>Edits a cooling flag collection in place: whether flags show, the unit and the flags (names, descending thresholds).</summary>
    public partial class CoolingFlagsDialog : IconlessWindow
    {
        private readonly CoolingFlagCollection _flags;

        public CoolingFlagsDialog(CoolingFlagCollection flags)
        {
            InitializeComponent();
            _flags = flags;
            // Grid edits go straight into the caller's collection, not into a copy.
            DataContext = flags;
        }

        /// <summary>The default flags (of new reports) are edited: saving asks for confirmation.</summary>
        public bool EditingDefault { get; set; }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            // A new flag goes 10 below the last threshold so the order stays descending. The first
            // starts at 50, and a last flag at 30 gives 20.
            double last = _flags.Flags.Count > 0 ? _flags.Flags.Last().Threshold : 50;
            _flags.Flags.Add(new CoolingFlag(CoolingFlagsRes.Flag + (_flags.Flags.Count + 1), _flags.Flags.Count > 0 ? last - 10 : last));
        }

        private void Remove_Click(object sender, RoutedEventArgs e)
        {
            if (grid.SelectedItem is CoolingFlag flag)
                _flags.Flags.Remove(flag);
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // Commits a row still being edited so the check sees its typed values.
            grid.CommitEdit(System.Windows.Controls.DataGridEditingUnit.Row, true);
            string error = CheckFlags(_flags);
            if (error != null)
            {
                MessageBox.Show(this, error, CoolingFlagsRes.InvalidFlags);
                return;
            }
            // Only the default flags need confirming; a refusal leaves the dialog open.
            if (EditingDefault && MessageBox.Show(this, CoolingFlagsRes.ConfirmChangeDefaultCoolingFlags, CoolingFlagsRes.ChangeDefaultCoolingFlagsTitle, MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                return;
            DialogResult = true;
        }

        /// <summary>Why the flags can't be used (a name missing, thresholds not descending), or null.</summary>
        internal static string CheckFlags(CoolingFlagCollection flags)
        {
            if (flags.Flags.Any(a => string.IsNullOrWhiteSpace(a.Name)))
                return CoolingFlagsRes.FlagNamesEmpty;
            // Pairs each flag with the next one. Thresholds must strictly fall, so neighbours 40
            // and 40 fail. Zero or one flag passes.
            if (flags.Flags.Zip(flags.Flags.Skip(1), (a, b) => b.Threshold < a.Threshold).Any(a => !a))
                return CoolingFlagsRes.FlagThresholdsMustBeDescending;
            return null;
        }
    }
}
