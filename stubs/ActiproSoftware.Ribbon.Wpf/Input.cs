// Stand-in for ActiproSoftware.Windows.Controls.Ribbon.Input (Actipro Ribbon, not to be had): ribbon commands with
// their label, images, screen tip and key chords, the UI providers of other commands, and the parameters a ribbon
// control passes to a command (checked state, colour preview/commit).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ActiproSoftware.Windows.Controls.Ribbon.Input
{
    /// <summary>A routed command whose look (label, images, screen tip) is kept in its <see cref="UIProvider"/>.</summary>
    public class RibbonCommand : RoutedUICommand
    {
        /// <summary>The command's text; set on its <see cref="UIProvider"/> it becomes the command's <see cref="RoutedUICommand.Text"/>.</summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.RegisterAttached("Text", typeof(string), typeof(RibbonCommand),
            new PropertyMetadata(null, (d, e) => { var p = d as RibbonCommandUIProvider; if (p?.Command != null) p.Command.Text = (string)e.NewValue ?? string.Empty; }));

        public RibbonCommand(string name, Type ownerType)
            : this(name, ownerType, string.Empty, null, null, null) { }

        public RibbonCommand(string name, Type ownerType, string text, string imageSourceLargePath, string imageSourceSmallPath)
            : this(name, ownerType, text, imageSourceLargePath, imageSourceSmallPath, null) { }

        public RibbonCommand(string name, Type ownerType, string text, string imageSourceLargePath, string imageSourceSmallPath, string screenTipDescription)
            : base(text ?? string.Empty, name, ownerType)
        {
            UIProvider = new RibbonCommandUIProvider(text, null, screenTipDescription)
            {
                Command = this, ImageSourceLarge = LoadImage(imageSourceLargePath), ImageSourceSmall = LoadImage(imageSourceSmallPath)
            };
            RibbonCommandUIManager.Register(this, UIProvider);
        }

        /// <summary>Holds the command's look; the target of localized bindings.</summary>
        public RibbonCommandUIProvider UIProvider { get; private set; }

        /// <summary>The footer line of the command's screen tip (e.g. why it is not allowed).</summary>
        public string ScreenTipFooter
        {
            get { return UIProvider.ScreenTipFooter; }
            set { UIProvider.ScreenTipFooter = value; }
        }

        private static ImageSource LoadImage(string path)
        {
            if (string.IsNullOrEmpty(path) || path.IndexOfAny(new[] { '/', '.' }) < 0) return null;  // a bare resource key has no image file
            try { return new BitmapImage(new Uri(path, UriKind.RelativeOrAbsolute)); }
            catch (Exception) { return null; }  // missing image: the button shows its label only
        }
    }

    /// <summary>The label, images and screen tip shown for a command on ribbon controls.</summary>
    public class RibbonCommandUIProvider : DependencyObject
    {
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(RibbonCommandUIProvider));
        public static readonly DependencyProperty ScreenTipHeaderProperty = DependencyProperty.Register("ScreenTipHeader", typeof(string), typeof(RibbonCommandUIProvider));
        public static readonly DependencyProperty ScreenTipDescriptionProperty = DependencyProperty.Register("ScreenTipDescription", typeof(string), typeof(RibbonCommandUIProvider));
        public static readonly DependencyProperty ScreenTipFooterProperty = DependencyProperty.Register("ScreenTipFooter", typeof(string), typeof(RibbonCommandUIProvider));
        public static readonly DependencyProperty InputGestureTextProperty = DependencyProperty.Register("InputGestureText", typeof(string), typeof(RibbonCommandUIProvider));
        public static readonly DependencyProperty ImageSourceLargeProperty = DependencyProperty.Register("ImageSourceLarge", typeof(ImageSource), typeof(RibbonCommandUIProvider));
        public static readonly DependencyProperty ImageSourceSmallProperty = DependencyProperty.Register("ImageSourceSmall", typeof(ImageSource), typeof(RibbonCommandUIProvider));
        public static readonly DependencyProperty ImageSourceMenuItemProperty = DependencyProperty.Register("ImageSourceMenuItem", typeof(ImageSource), typeof(RibbonCommandUIProvider));

        public RibbonCommandUIProvider() { }

        public RibbonCommandUIProvider(string label, string screenTipHeader, string screenTipDescription)
        {
            Label = label; ScreenTipHeader = screenTipHeader; ScreenTipDescription = screenTipDescription;
        }

        internal RibbonCommand Command { get; set; }

        public string Label { get { return (string)GetValue(LabelProperty); } set { SetValue(LabelProperty, value); } }
        public string ScreenTipHeader { get { return (string)GetValue(ScreenTipHeaderProperty); } set { SetValue(ScreenTipHeaderProperty, value); } }
        public string ScreenTipDescription { get { return (string)GetValue(ScreenTipDescriptionProperty); } set { SetValue(ScreenTipDescriptionProperty, value); } }
        public string ScreenTipFooter { get { return (string)GetValue(ScreenTipFooterProperty); } set { SetValue(ScreenTipFooterProperty, value); } }
        public string InputGestureText { get { return (string)GetValue(InputGestureTextProperty); } set { SetValue(InputGestureTextProperty, value); } }
        public ImageSource ImageSourceLarge { get { return (ImageSource)GetValue(ImageSourceLargeProperty); } set { SetValue(ImageSourceLargeProperty, value); } }
        public ImageSource ImageSourceSmall { get { return (ImageSource)GetValue(ImageSourceSmallProperty); } set { SetValue(ImageSourceSmallProperty, value); } }
        public ImageSource ImageSourceMenuItem { get { return (ImageSource)GetValue(ImageSourceMenuItemProperty); } set { SetValue(ImageSourceMenuItemProperty, value); } }
    }

    /// <summary>Keeps the UI provider of each command (built-in commands such as ApplicationCommands.Open included).</summary>
    public static class RibbonCommandUIManager
    {
        private static readonly Dictionary<ICommand, RibbonCommandUIProvider> providers = new Dictionary<ICommand, RibbonCommandUIProvider>();

        public static void Register(ICommand command, RibbonCommandUIProvider provider) { providers[command] = provider; }

        internal static RibbonCommandUIProvider GetUIProvider(ICommand command)
        {
            RibbonCommandUIProvider provider;
            return command != null && providers.TryGetValue(command, out provider) ? provider : null;
        }
    }

    /// <summary>A key chord: the modifiers held while the keys are pressed one after another (Ctrl+N, G).</summary>
    public class MultiKeyGesture : KeyGesture
    {
        private static readonly TimeSpan maxDelay = TimeSpan.FromSeconds(2);
        private readonly Key[] keys;
        private int matched;
        private DateTime lastKeyTime;

        public MultiKeyGesture(IEnumerable<Key> keys, ModifierKeys modifiers) : base(Key.None, modifiers, string.Empty)
        {
            this.keys = keys.ToArray();
        }

        public override bool Matches(object targetElement, InputEventArgs inputEventArgs)
        {
            var args = inputEventArgs as KeyEventArgs;
            if (args == null || args.IsRepeat) return false;
            Key key = args.Key == Key.System ? args.SystemKey : args.Key;
            if (key == Key.LeftCtrl || key == Key.RightCtrl || key == Key.LeftShift || key == Key.RightShift || key == Key.LeftAlt || key == Key.RightAlt) return false;
            if (matched > 0 && DateTime.Now - lastKeyTime > maxDelay) matched = 0;
            if (Keyboard.Modifiers != Modifiers || key != keys[matched]) { matched = key == keys[0] && Keyboard.Modifiers == Modifiers ? 1 : 0; lastKeyTime = DateTime.Now; return false; }
            lastKeyTime = DateTime.Now;
            if (++matched < keys.Length) { args.Handled = true; return false; }
            matched = 0;
            return true;
        }
    }

    /// <summary>Passed by a checkable ribbon control when it asks whether a command can execute; the handler sets the checked state.</summary>
    public interface ICheckableCommandParameter
    {
        bool Handled { get; set; }
        bool? IsChecked { get; set; }
    }

    internal class CheckableCommandParameter : ICheckableCommandParameter
    {
        public bool Handled { get; set; }
        public bool? IsChecked { get; set; }
    }

    public enum ValueCommandParameterAction { Commit, Preview, CancelPreview }

    /// <summary>Passed by a value-picking ribbon control (e.g. a colour gallery): what to do with which value.</summary>
    public class ValueCommandParameter<T>
    {
        public ValueCommandParameterAction Action { get; set; }
        /// <summary>The value to commit.</summary>
        public T Value { get; set; }
        /// <summary>The value to show while the user points at it.</summary>
        public T PreviewValue { get; set; }
        /// <summary>Set by the CanExecute handler: the value currently in use, shown as selected by the control.</summary>
        public T UpdatedValue { get; set; }
        public bool Handled { get; set; }
    }

    public class BrushValueCommandParameter : ValueCommandParameter<Brush> { }
}
