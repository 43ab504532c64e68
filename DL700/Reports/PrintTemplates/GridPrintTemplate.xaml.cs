/*
 * Fills the signature lines of a grid print page from the MTReport bound to HeaderPanel, acting
 * only while Secure.IsEnabled is true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using LORRIRIA.Security;
using LORRIRIA.Properties;

namespace LORRIRIA.Reports.PrintTemplates
{
    /// <summary>
    /// Interaction logic for GridReportPrintTemplate.xaml
    /// </summary>
    public partial class GridPrintTemplate : UserControl
    {
        public GridPrintTemplate()
        {
            InitializeComponent();
        }

        private void GridPrintTemplate_DataContextChanged( object sender, DependencyPropertyChangedEventArgs e )
        {
            // Reads HeaderPanel's DataContext rather than the control's own, so the report must be
            // reachable there when this handler runs.
            LORRIRIA.Reports.MTReport report = HeaderPanel.DataContext as LORRIRIA.Reports.MTReport;
            if (report != null && Secure.IsEnabled)
            {
                if (report.SignedUser != null)
                {
                    Security.Signature sig = report.SignedUser;
                    var message = sig.ChangesAccepted ? LORRIRIA.Properties.Resources.ElectronicSignatureAcceptedText
                        : LORRIRIA.Properties.Resources.ElectronicSignatureRejectedText;

                    // Arguments 0 to 3 are first name, last name, user name and sign time.
                    txtSig.Text = String.Format( message,
                        sig.FirstName, sig.LastName, sig.UserName, sig.SignTime );

                    txtReason.Text = String.Format( LORRIRIA.Properties.Resources.ElectronicSignatureMeaningFormat, sig.Comment );
                }
                else
                {
                    txtSig.Text = LORRIRIA.Properties.Resources.ReportNotSigned;
                    // Hidden keeps the reason line's space in the layout, unlike Collapsed.
                    txtReason.Visibility = Visibility.Hidden;
                }
            }
        }
    }
 
}
