// Stand-in for the Windows API Code Pack's TaskDialog (outside library, not served): the task dialog with
// command links that asks whether to re-sign a report, drawn as a plain WPF window.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum TaskDialogResult { Ok, Cancel }

    public enum TaskDialogStandardIcon { Warning }

    public abstract class TaskDialogControl
    {
        protected TaskDialogControl(string name) { Name = name; }
        public string Name { get; }
        public object HostingDialog { get; internal set; }
    }

    public class TaskDialogCommandLink : TaskDialogControl
    {
        public TaskDialogCommandLink(string name, string text, string instruction) : base(name)
        {
            Text = text;
            Instruction = instruction;
        }

        public string Text { get; set; }
        public string Instruction { get; set; }
        public bool Default { get; set; }
        public event EventHandler Click;

        internal void RaiseClick() => Click?.Invoke(this, EventArgs.Empty);
    }

    public class TaskDialog
    {
        private Window window;
        private TaskDialogResult result = TaskDialogResult.Cancel;

        public string Caption { get; set; }
        public string Text { get; set; }
        public TaskDialogStandardIcon Icon { get; set; }
        public IntPtr OwnerWindowHandle { get; set; }
        public Collection<TaskDialogControl> Controls { get; } = new Collection<TaskDialogControl>();

        public TaskDialogResult Show()
        {
            var panel = new StackPanel { Margin = new Thickness(12) };
            var header = new DockPanel { Margin = new Thickness(0, 0, 0, 12) };
            // The Icon property is ignored: the Windows warning icon is drawn whatever Icon holds,
            // while the library's dialog shows the icon that is set.
            var icon = System.Drawing.SystemIcons.Warning;
            header.Children.Add(new Image { Width = 32, Height = 32, Margin = new Thickness(0, 0, 12, 0), VerticalAlignment = VerticalAlignment.Top,
                Source = Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions()) });
            header.Children.Add(new TextBlock { Text = Text, TextWrapping = TextWrapping.Wrap, MaxWidth = 400 });
            panel.Children.Add(header);
            foreach (TaskDialogControl control in Controls)
            {
                control.HostingDialog = this;
                // Only command links are drawn here. The library's dialog also shows the other
                // controls it supports, such as buttons, radio buttons and a progress bar.
                if (!(control is TaskDialogCommandLink link)) continue;
                var content = new StackPanel();
                content.Children.Add(new TextBlock { Text = link.Text, FontWeight = FontWeights.Bold });
                content.Children.Add(new TextBlock { Text = link.Instruction, TextWrapping = TextWrapping.Wrap });
                var button = new Button { Content = content, IsDefault = link.Default, HorizontalContentAlignment = HorizontalAlignment.Left,
                    Padding = new Thickness(8, 4, 8, 4), Margin = new Thickness(0, 0, 0, 6) };
                button.Click += (s, e) => link.RaiseClick();
                panel.Children.Add(button);
            }
            window = new Window { Title = Caption, Content = panel, SizeToContent = SizeToContent.WidthAndHeight, ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = OwnerWindowHandle == IntPtr.Zero ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner };
            new WindowInteropHelper(window).Owner = OwnerWindowHandle;
            result = TaskDialogResult.Cancel;
            window.ShowDialog();
            window = null;
            return result;
        }

        public void Close(TaskDialogResult closingResult)
        {
            result = closingResult;
            window?.Close();
        }
    }
}
