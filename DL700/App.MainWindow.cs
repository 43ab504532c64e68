namespace LORRIRIA
{
    public partial class App
    {
        /// <summary>The main window (workflows start realtime readings through it).</summary>
        public MainWindow PrimaryWindow
        {
            // Null until startup assigns it. A window of another type throws here.
            get { return (MainWindow)MainWindow; }
        }
    }
}
