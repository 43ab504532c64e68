/*
 * Fills the signature lines of a graph print page from the MTReport set as the control's
 * DataContext, but only while Secure.IsEnabled is true; otherwise the text blocks keep their XAML
 * content.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using LORRIRIA.Security;
using LORRIRIA.Properties;

namespace LORRIRIA.Reports.PrintTemplates
{
    /// <summary>
    /// Interaction logic for GraphPrintTemplate.xaml
    /// </summary>
    public partial class GraphPrintTemplate : UserControl
    {
        public GraphPrintTemplate()
        {
            InitializeComponent();
        }

        private void GraphPrintTemplate_DataContextChanged( object sender, DependencyPropertyChangedEventArgs e )
        {
            LORRIRIA.Reports.MTReport report = DataContext as LORRIRIA.Reports.MTReport;
            // A DataContext that is not an MTReport yields null and leaves the page unchanged.
            if (report != null && Secure.IsEnabled)
            {
                if (report.SignedUser != null)
                {
                    Security.Signature sig = report.SignedUser;
                    var message = sig.ChangesAccepted ? LORRIRIA.Properties.Resources.ElectronicSignatureAcceptedText
                        : LORRIRIA.Properties.Resources.ElectronicSignatureRejectedText;

                    // The format receives first name, last name, user name and sign time as
                    // arguments 0 to 3.
                    txtSig.Text = String.Format( message,
                        sig.FirstName, sig.LastName, sig.UserName, sig.SignTime );
                    
                    txtReason.Text = String.Format( LORRIRIA.Properties.Resources.ElectronicSignatureMeaningFormat, sig.Comment );
                }
                else
                {
                    txtSig.Text = LORRIRIA.Properties.Resources.ReportNotSigned;
                    // Collapsed removes the reason line from the layout, so no empty gap remains.
                    txtReason.Visibility = Visibility.Collapsed;
                }
            }
        }
    }
}
