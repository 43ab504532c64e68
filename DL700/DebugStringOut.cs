/*
 * Shows strings raised by the DebugOut event in a RichTextBox and can also append them to a text
 * file. WriteString receives each string on the caller's thread, hands display work to the UI
 * dispatcher, and writes the file directly. All displayed lines share one paragraph, which the
 * copy and clear buttons act on. The handler is subscribed when the grid initializes and removed
 * when dispatcher shutdown begins.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using Microsoft.Research.DynamicDataDisplay;
using VelleNix;
using System.IO;

namespace LORRIRIA
{
  public partial class DebugMessages : UserControl
  {
    #region Fields
    //Flow Document for RealTextBox
    FlowDocument Messages = new FlowDocument();
    /// <summary>
    /// This single paragraph holds every displayed message as inline runs, so clearing it empties
    /// the whole view.
    /// </summary>
    Paragraph Pare = new Paragraph();

    //Timestamp format
    const string TimestampFormat = "yyyy-MM-dd HH:mm:ss.fff ";

    //Log file
    bool _dumpToFile;
    /// <summary>
    /// Set lazily on the first file write and reused afterwards, so one session appends to one
    /// file.
    /// </summary>
    string dumpFileName;
    bool _logToScreen = true;
    #endregion

    #region Public Methods
    public DebugMessages()
    {
        this.InitializeComponent();
    }
    #endregion

    #region Private Events
    private void Grid_Initialized(object sender, EventArgs e)
    {   
        //Subscribe to knowing when debug strings are written
        lstDebugStrings.ItemsSource = DebugOut.EnabledDebugStrings.Values;
        // Delegate equality compares target and method, so the new delegate instance used at
        // shutdown still removes this subscription.
        DebugOut.DebugStringOut += new DebugOut.GenericStringDelegate(WriteString);

        Messages.Blocks.Add(Pare);

        //Assign the created flowdocument to the RichTextBox
        rtbDebug.Document = Messages;

        DebugOut.WriteLine(DateTime.Now.Millisecond + ": " + "Debug Messages GUI Initialized");
        this.Dispatcher.ShutdownStarted += new EventHandler(Dispatcher_ShutdownStarted);

        chk_LogToScreen.IsChecked = true;

        Unloaded += DebugMessages_Unloaded;
    }

    void DebugMessages_Unloaded(object sender, RoutedEventArgs e)
    {

    }

    void Dispatcher_ShutdownStarted(object sender, EventArgs e)
    {
        DebugOut.WriteLine(DateTime.Now.Millisecond + ": " + "Dispatcher Shutdown detected");
        // Unsubscribing at shutdown stops DebugOut from calling into a control whose dispatcher is
        // going away.
        DebugOut.DebugStringOut -= new DebugOut.GenericStringDelegate(WriteString);
        Unloaded -= DebugMessages_Unloaded;
        Dispatcher.ShutdownStarted -= new EventHandler(Dispatcher_ShutdownStarted);
    }

    //Receive the strings written to DebugOut
    private void WriteString(string sender, string strOut)
    {
        //Add value to the TextBox, the reference is shared.
        if (_logToScreen)
            this.Dispatcher.BeginInvoke(new Action(() => Device_DebugStringOut(sender, strOut)));

        // File output runs on the thread that raised the message, not through the dispatcher.
        if (_dumpToFile)
        {
            try
            {
                if (string.IsNullOrEmpty(dumpFileName))
                {
                    // CreateDirectory returns the existing folder if it is already there, so
                    // repeat runs do not fail.
                    var appDataDir = Directory.CreateDirectory(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "DebugMessages"));
                    dumpFileName = System.IO.Path.Combine(appDataDir.FullName, DateTime.Now.ToFileTime().ToString() + "-DebugDump.txt");
                }

                // Each listed exception is ignored, so a failed file write never reaches the code
                // that logged the message.
                File.AppendAllText(dumpFileName, DateTime.Now.ToString(TimestampFormat) + (sender == String.Empty ? string.Empty : sender + ":  ") + strOut);
            }
            catch (System.IO.IOException)
            {
            }
            catch (System.ArgumentException)
            {
            }
            catch (System.NotSupportedException)
            {
            }
            catch (System.Security.SecurityException)
            {
            }
            catch (System.UnauthorizedAccessException)
            {
            }
        }
    }

    //Write the string
    private void Device_DebugStringOut(string sender, string strOut)
    {
        SolidColorBrush brush;
        // Each sender gets a stable hue. For example, a hash fraction of 0.25 gives 0.25 × 360 =
        // 90 degrees, at fixed saturation and brightness. Messages without a sender are grey.
        if (!string.IsNullOrEmpty(sender))
            brush = new SolidColorBrush(new HsbColor(TextToHash(sender) * 360, .6, .5).ToArgbColor());
        else
            brush = new SolidColorBrush(Colors.Gray);

        Inline bold = new Bold(new Run(DateTime.Now.ToString(TimestampFormat) + (sender == String.Empty ? string.Empty : sender + ":  ")));
        bold.Foreground = brush;

        // Line breaks inside a message become spaces, so each message fills exactly one line ended
        // by the LineBreak below.
        Inline inline = new Run(strOut.Replace('\r', ' ').Replace('\n', ' '));
        inline.Foreground = brush;

        Pare.Inlines.Add(bold);
        Pare.Inlines.Add(inline);
        Pare.Inlines.Add(new LineBreak());

        //Internally scroll to the end
        rtbDebug.CaretPosition = rtbDebug.Document.ContentEnd;
        rtbDebug.ScrollToEnd();
    }

    /// <summary>
    /// Clipboard Copy button click
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">Mouse events</param>
    private void Button_Click_1(object sender, RoutedEventArgs e)
    {
        // The whole document is saved as RTF so that colours and bold timestamps survive on the
        // clipboard.
        TextRange range = new TextRange(rtbDebug.Document.ContentStart, rtbDebug.Document.ContentEnd);
        MemoryStream stream = new MemoryStream();
        range.Save(stream, System.Windows.DataFormats.Rtf);
        Clipboard.SetText(System.Text.Encoding.Default.GetString(stream.ToArray()), TextDataFormat.Rtf);
    }

    private void Button_Click(object sender, RoutedEventArgs e)
    {
        Pare.Inlines.Clear();
    }

    private double TextToHash (string text)
    {
        // Casting the signed hash to uint moves negative values into the upper half of the range.
        // Dividing by uint.MaxValue then gives a value in 0 to 1; for example, -1 becomes
        // 4294967295 and maps to 1.0.
        return ((uint)text.GetHashCode()) / ((double)uint.MaxValue);
    }
    #endregion

    private void CheckBox_Checked(object sender, RoutedEventArgs e)
    {
        _dumpToFile = chk_SaveSettings.IsChecked ?? false;
    }

    /// <summary>
    /// Copies first, then clears, so the text reaches the clipboard before it is removed.
    /// </summary>
    private void Button_Click_2(object sender, RoutedEventArgs e)
    {
        Button_Click_1(sender, e);
        Button_Click(sender, e);
    }

    private void chkLogToScreen_Checked(object sender, RoutedEventArgs e)
    {
        _logToScreen = chk_LogToScreen.IsChecked ?? false;
    }
  }
}
