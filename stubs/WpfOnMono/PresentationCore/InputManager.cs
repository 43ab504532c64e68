// Stand-in for WPF's input manager under Mono (test runs only): the one the program's start hooks its input watch to
// (App: PreProcessInput); no input arrives.
namespace System.Windows.Input
{
    public partial class InputManager
    {
        public static InputManager Current { get; } = new InputManager();
    }
}
