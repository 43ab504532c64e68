// Stand-in for WPF's MessageBox under Mono (test runs only): no box is shown; the answer is the one a test sets as the
// user's click (Answer), None (the box closed without a choice) unless it sets one; the text of the last box shown is kept (Shown).
namespace System.Windows
{
    public class MessageBox
    {
        public static MessageBoxResult Answer { get; set; }
        public static string Shown { get; set; }
        private static MessageBoxResult Answered(string messageBoxText) { Shown = messageBoxText; return Answer; }
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, MessageBoxOptions options) => Answered(messageBoxText);
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult) => Answered(messageBoxText);
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon) => Answered(messageBoxText);
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button) => Answered(messageBoxText);
        public static MessageBoxResult Show(string messageBoxText, string caption) => Answered(messageBoxText);
        public static MessageBoxResult Show(string messageBoxText) => Answered(messageBoxText);
        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, MessageBoxOptions options) => Answered(messageBoxText);
        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult) => Answered(messageBoxText);
        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon) => Answered(messageBoxText);
        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button) => Answered(messageBoxText);
        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption) => Answered(messageBoxText);
        public static MessageBoxResult Show(Window owner, string messageBoxText) => Answered(messageBoxText);
    }
}
