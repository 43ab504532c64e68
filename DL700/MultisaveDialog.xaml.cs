/*
 * Dialog that asks, for each of several reports, whether to skip it, save it to the database or
 * save it to a file, and then carries out those choices. SetItems wraps each report in a SaveItem
 * and binds the items to the list. btnChangeAll_Click applies one decision to every item.
 * btnOK_Click performs the saves in list order and closes the dialog only when all of them
 * complete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using VelleNix;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports;
using LORRIRIA.Security;
using LORRIRIA.Properties;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for MultisaveDialog.xaml
    /// </summary>
    public partial class MultisaveDialog: ObdaLio.IconlessWindow
    {
        List<SaveItem> saveItems = new List<SaveItem>();
        /// <summary>
        /// Maps each decision to its localised display text; exposed through SaveDecisions for the
        /// view to bind to.
        /// </summary>
        Dictionary<SaveDecision, string> saveDecisions = new Dictionary<SaveDecision, string>()
            {
                { SaveDecision.NoSave, Properties.Resources.DoNotSave },
                { SaveDecision.SaveToDB, Properties.Resources.SaveToDatabase },
                { SaveDecision.SaveToFile, Properties.Resources.SaveToFile }
            };

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public MultisaveDialog()
        {
            InitializeComponent();
        }

        public Dictionary<SaveDecision, string> SaveDecisions
        {
            get { return this.saveDecisions; }
        }

        /// <summary>
        /// Replaces the current items; ItemsSource is assigned after the list is filled.
        /// </summary>
        public void SetItems( IEnumerable<MTReport> items )
        {
            this.saveItems.Clear();

            foreach( var item in items )
            {
                this.saveItems.Add( new SaveItem( item ) );
            }

            this.lstItems.ItemsSource = this.saveItems;
        }



        #endregion

        #region Save functions
        #region BTN OK
        private void btnOK_Click( object sender, RoutedEventArgs e )
        {
            try
            {
                // NoSave items are skipped. A cancelled save stops the loop, but reports already
                // saved earlier in the loop stay saved.
                foreach( var item in this.saveItems.Where( a => a.Decision != SaveDecision.NoSave ) )
                {
                    switch( item.Decision )
                    {
                        case SaveDecision.SaveToDB:
                        {
                            if( !UIResponseHelpers.UISaveToDatabase( item.Report, this ) )
                            {
                                // If the dialog was cancelled, return early.
                                return;
                            }
                        }
                        break;

                        case SaveDecision.SaveToFile:
                        {
                            // A report last saved to a file whose folder still exists is saved
                            // again in place without a prompt, and an audit-trail entry is
                            // written; otherwise the user is asked through UISave.
                            if( item.Report.LastSaveDestination == SaveDestination.File &&
                                System.IO.Directory.Exists( System.IO.Path.GetDirectoryName( item.Report.LastSaveLocation ) ) )
                            {
                                item.Report.Save();
                                Secure.WriteToAuditTrail( String.Format( AuditTrailRes.SavedReportToFileFormat, 
                                    item.Report.Title, item.Report.LastSaveLocation ) );
                            }
                            else
                            {
                                if( !UIResponseHelpers.UISave( item.Report ) )
                                {
                                    // If the dialog was cancelled, return early.
                                    return;
                                }
                            }
                        }
                        break;
                    }
                }
            }
            catch( Exception saveError )
            {
                // On any exception the error is shown and the dialog stays open with DialogResult
                // unset.
                MessageBox.Show( String.Format( Properties.Resources.ErrorOccurredWhileSavingFormat, saveError.GetInnerMessage() ), Properties.Resources.UnableToSave, MessageBoxButton.OK, MessageBoxImage.Error );
                return;
            }

            // Reached only when every chosen save completed; setting DialogResult closes the
            // dialog and reports success to ShowDialog.
            this.DialogResult = true;
        }
        #endregion
        #endregion

        private void btnChangeAll_Click( object sender, RoutedEventArgs e )
        {
            // The unboxing cast needs a SaveDecision selected in the combo box; a null selection
            // throws here.
            var setTo = (SaveDecision)this.comboDecideAll.SelectedValue;
            foreach( var item in this.saveItems )
            {
                item.Decision = setTo;
            }
        }
    }
}
