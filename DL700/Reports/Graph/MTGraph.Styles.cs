/*
 * Holds the graph's commands for showing or hiding value lines and time marker collections and for
 * opening their management dialogs, plus a style selector for command entries. The toggle handlers
 * flip visibility on the sender only when it has the expected type. The add and manage handlers
 * build a view model bound to this graph and flag whether it should add an item on load. They then
 * hand it to one shared method that opens a modeless dialog owned by the main window.
 */
using System.Windows;
using System.Windows.Controls;

using LORRIRIA.Helper_Classes;
using LORRIRIA.Security;

namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// Defines a graph.
    /// </summary>
    public partial class MTGraph : MTReport
    {
        #region Commands

        /// <summary>
        /// Condition for enabling a line option command.
        /// </summary>
        /// <param name="sender">The line associating with that command.</param>
        /// <returns>True if the report has data, is not locked or read-only and the trial has not expired.</returns>
        bool CanAccessLineOptions(object sender)
        {
            // Make sure the data is accessible before any line command can execute.
            if (Children != null && Children.Count > 0 && !IsLocked && !IsReadOnly)
                return !Secure.IsTrialExpired;

            // Reached when there are no children or the graph is locked or read-only, so the trial
            // check is skipped.
            return false;
        }

        void ToggleLineCommand_Executed(object sender)
        {
            // A null sender or one of another type makes the command do nothing.
            ValueLine cur = sender as ValueLine;
            if (cur != null)
                cur.IsUserVisible = !cur.IsUserVisible;
        }
        void AddValueLineCommand_Executed(object sender)
        {
            DisplayLineDialog(true);
        }
        void ManageLinesCommand_Executed(object sender)
        {
            DisplayLineDialog(false);
        }
        void DisplayLineDialog(bool autoAdd = false)
        {
            ValueLinePropertiesVM vm = new ValueLinePropertiesVM(this);
            // Add passes true and Manage passes false, so both commands open the same dialog and
            // differ only in this flag.
            vm.AddOnLoad = autoAdd;

            DisplayManagementDialog(vm);
        }

        void DisplayManagementDialog(object context)
        {
            ItemManagementDialog dlg = new ItemManagementDialog();
            dlg.DataContext = context;
            // Setting the main window as owner keeps the dialog in front of it.
            dlg.Owner = Application.Current.MainWindow;
            dlg.Closed += (a, b) =>
            {
                dlg = null;
                // Hands focus back to the main window once the dialog closes.
                Application.Current.MainWindow.Activate();
            };

            // Show is modeless, so this returns at once, and repeated commands can open several
            // dialogs.
            dlg.Show();
        }


        void ToggleTimeMarkerCollectionCommand_Executed(object sender)
        {
            // Same pattern as the line toggle, with a non-matching sender ignored.
            TimeMarkerCollection cur = sender as TimeMarkerCollection;
            if (cur != null)
                cur.IsVisible = !cur.IsVisible;
        }
        void AddTimeMarkerCollectionCommand_Executed(object sender)
        {
            DisplayMarkerDialog(true);
        }
        void ManageTimeMarkerCollectionsCommand_Executed(object sender)
        {
            DisplayMarkerDialog(false);
        }
        void DisplayMarkerDialog(bool autoAdd = false)
        {
            TimeMarkerCollectionManagementVM vm = new TimeMarkerCollectionManagementVM(this);
            vm.AddOnLoad = autoAdd;

            DisplayManagementDialog(vm);
            return;
        }

        #endregion Commands

        /// <summary>
        /// Picks the application style for a command entry based on its parameter.
        /// </summary>
        private sealed class CommandStyleSelector : StyleSelector
        {
            public override Style SelectStyle(object item, DependencyObject container)
            {
                CommandViewModel command = item as CommandViewModel;
                if (command != null)
                {
                    // The parameter type picks the style, and any other item or parameter falls
                    // through to the default style.
                    if (command.Parameter is ValueLine)
                        return (Style)Application.Current.Resources["VALUE_LINE_STYLE_KEY"];

                    if (command.Parameter is TimeMarkerCollection)
                        return (Style)Application.Current.Resources["TIME_MARKER_COLLECTION_STYLE_KEY"];
                }

                return (Style)Application.Current.Resources["DEFAULT_COMMAND_STYLE_KEY"];
            }
        }
    }
}
