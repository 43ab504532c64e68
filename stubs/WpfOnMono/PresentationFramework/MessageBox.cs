// Stand-in for WPF's MessageBox under Mono (test runs only): no box is shown; the answer is the one a test sets as the
// user's click (Answer), None (the box closed without a choice) unless it sets one; the text of the last box shown is kept (Shown).
namespace System.Windows
{
    public class MessageBox
    {
        public static MessageBoxResult Answer { get; set; }
        public static string Shown { get; set; }
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, MessageBoxOptions options) { Shown = messageBoxText; return Answer; }
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult) { Shown = messageBoxText; return Answer; }
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon) { Shown = messageBoxText; return Answer; }
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button) { Shown = messageBoxText; return Answer; }
        public static MessageBoxResult Show(string messageBoxText, string caption) { Shown = messageBoxText; return Answer; }
        public static MessageBoxResult Show(string messageBoxText) { Shown = messageBoxText; return Answer; }
        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, MessageBoxOptions options) { Shown = messageBoxText; return Answer; }
        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult) { Shown = messageBoxText; return Answer; }
        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon) { Shown = messageBoxText; return Answer; }
        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button) { Shown = messageBoxText; return Answer; }
        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption) { Shown = messageBoxText; return Answer; }
        public static MessageBoxResult Show(Window owner, string messageBoxText) { Shown = messageBoxText; return Answer; }
    }
}
