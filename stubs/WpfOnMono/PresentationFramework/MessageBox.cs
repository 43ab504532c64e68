// Stand-in for WPF's MessageBox under Mono (test runs only): no box is shown; the answer is the one a test sets as the
// user's click (Answer), None (the box closed without a choice) unless it sets one.
namespace System.Windows
{
    public class MessageBox
    {
        public static MessageBoxResult Answer { get; set; }
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, MessageBoxOptions options) { return Answer; }
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult) { return Answer; }
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon) { return Answer; }
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button) { return Answer; }
        public static MessageBoxResult Show(string messageBoxText, string caption) { return Answer; }
        public static MessageBoxResult Show(string messageBoxText) { return Answer; }
        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, MessageBoxOptions options) { return Answer; }
        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult) { return Answer; }
        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon) { return Answer; }
        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button) { return Answer; }
        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption) { return Answer; }
        public static MessageBoxResult Show(Window owner, string messageBoxText) { return Answer; }
    }
}
