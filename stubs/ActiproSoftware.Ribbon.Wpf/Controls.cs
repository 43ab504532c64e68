// Stand-in for ActiproSoftware.Windows.Controls.Ribbon.Controls (Actipro Ribbon, not to be had): the ribbon's tabs,
// groups and buttons (a button runs its command, shows its command's label, image and screen tip, and takes its
// checked state from the command's CanExecute handler), split buttons with a gallery of choices, popup buttons, and the colour gallery
// (click, preview, commit).
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ActiproSoftware.Products.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using ActiproSoftware.Windows.Controls.Ribbon.UI;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>Data of a ribbon control's Click.</summary>
    public class ExecuteRoutedEventArgs : RoutedEventArgs
    {
        public ExecuteRoutedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source) { }
    }

    public class Tab : TabItem
    {
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(Tab),
            new PropertyMetadata(null, (d, e) => ((Tab)d).Header = e.NewValue));

        public string Label { get { return (string)GetValue(LabelProperty); } set { SetValue(LabelProperty, value); } }
    }

    /// <summary>A labelled row of ribbon controls.</summary>
    public class Group : HeaderedItemsControl
    {
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(Group),
            new PropertyMetadata(null, (d, e) => ((Group)d).Header = e.NewValue));

        static Group()
        {
            var panel = new FrameworkElementFactory(typeof(DockPanel));
            var header = new FrameworkElementFactory(typeof(ContentPresenter));
            header.SetValue(ContentPresenter.ContentSourceProperty, "Header");
            header.SetValue(DockPanel.DockProperty, Dock.Bottom);
            header.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Center);
            panel.AppendChild(header);
            panel.AppendChild(new FrameworkElementFactory(typeof(ItemsPresenter)));
            TemplateProperty.OverrideMetadata(typeof(Group), new FrameworkPropertyMetadata(new ControlTemplate(typeof(Group)) { VisualTree = panel }));
            // Items only wrap here; Actipro's ribbon groups shrink their controls and collapse
            // into a drop-down as the ribbon narrows.
            ItemsPanelProperty.OverrideMetadata(typeof(Group), new FrameworkPropertyMetadata(new ItemsPanelTemplate(new FrameworkElementFactory(typeof(WrapPanel)))));
        }

        public string Label { get { return (string)GetValue(LabelProperty); } set { SetValue(LabelProperty, value); } }
    }

    public class Button : ContentControl
    {
        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(EventHandler<ExecuteRoutedEventArgs>), typeof(Button));
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(Button),
            new PropertyMetadata(null, (d, e) => ((Button)d).UpdateState()));
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(Button));
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(Button));
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool?), typeof(Button),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((Button)d).Background = (bool?)e.NewValue == true ? new SolidColorBrush(Color.FromArgb(0x60, 0x33, 0x99, 0xFF)) : Brushes.Transparent));

        private readonly EventHandler requery;  // kept here: CommandManager holds it weakly

        static Button()
        {
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            border.SetValue(Border.BorderBrushProperty, new TemplateBindingExtension(BorderBrushProperty));
            border.SetValue(Border.BorderThicknessProperty, new TemplateBindingExtension(BorderThicknessProperty));
            border.SetValue(Border.PaddingProperty, new TemplateBindingExtension(PaddingProperty));
            border.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            TemplateProperty.OverrideMetadata(typeof(Button), new FrameworkPropertyMetadata(new ControlTemplate(typeof(Button)) { VisualTree = border }));
        }

        public Button()
        {
            Background = BorderBrush = Brushes.Transparent;
            BorderThickness = new Thickness(1);
            Padding = new Thickness(4, 2, 4, 2);
            requery = (s, e) => UpdateState();
            CommandManager.RequerySuggested += requery;
            Loaded += (s, e) => { ShowCommand(); UpdateState(); };
        }

        public event EventHandler<ExecuteRoutedEventArgs> Click { add { AddHandler(ClickEvent, value); } remove { RemoveHandler(ClickEvent, value); } }

        public ICommand Command { get { return (ICommand)GetValue(CommandProperty); } set { SetValue(CommandProperty, value); } }
        public object CommandParameter { get { return GetValue(CommandParameterProperty); } set { SetValue(CommandParameterProperty, value); } }
        public string Label { get { return (string)GetValue(LabelProperty); } set { SetValue(LabelProperty, value); } }
        public bool? IsChecked { get { return (bool?)GetValue(IsCheckedProperty); } set { SetValue(IsCheckedProperty, value); } }

        /// <summary>Shows the label and image (and screen tip) of the button or of its command when no content is given.</summary>
        private void ShowCommand()
        {
            if (Content != null) return;
            RibbonCommandUIProvider ui = RibbonCommandUIManager.GetUIProvider(Command);
            string label = Label ?? (ui == null ? null : (string)ui.GetValue(Ribbon.LargeLabelPrimaryTextProperty) ?? ui.Label);
            if (string.IsNullOrEmpty(label)) label = (Command as RoutedUICommand)?.Text;
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            ImageSource image = ui?.ImageSourceSmall ?? ui?.ImageSourceLarge;
            if (image != null) panel.Children.Add(new Image { Source = image, Width = 16, Height = 16, Margin = new Thickness(0, 0, 4, 0) });
            panel.Children.Add(new TextBlock { Text = label, VerticalAlignment = VerticalAlignment.Center });
            Content = panel;
            // Header, description and footer become lines of one text; Actipro's ScreenTip shows
            // header, content and footer as separate areas.
            if (ToolTip == null && ui != null && !string.IsNullOrEmpty(ui.ScreenTipHeader ?? ui.ScreenTipDescription))
                ToolTip = new ScreenTip { Content = string.Join(Environment.NewLine, new[] { ui.ScreenTipHeader, ui.ScreenTipDescription, ui.ScreenTipFooter }.Where(t => !string.IsNullOrEmpty(t))) };
        }

        /// <summary>Asks the command whether it can execute; a handler that handles the checkable parameter sets the checked state.</summary>
        private void UpdateState()
        {
            if (Command == null) return;
            object parameter = CommandParameter ?? new CheckableCommandParameter();
            IsEnabled = Command is RoutedCommand ? ((RoutedCommand)Command).CanExecute(parameter, this) : Command.CanExecute(parameter);
            var checkable = parameter as ICheckableCommandParameter;
            if (checkable != null && checkable.Handled) IsChecked = checkable.IsChecked;
        }

        protected override void OnMouseEnter(MouseEventArgs e) { base.OnMouseEnter(e); BorderBrush = SystemColors.HighlightBrush; }
        protected override void OnMouseLeave(MouseEventArgs e) { base.OnMouseLeave(e); BorderBrush = Brushes.Transparent; }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            e.Handled = CaptureMouse();
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (!IsMouseCaptured) return;
            ReleaseMouseCapture();
            e.Handled = true;
            if (IsMouseOver) OnClick();
        }

        protected virtual void OnClick()
        {
            var args = new ExecuteRoutedEventArgs(ClickEvent, this);
            RaiseEvent(args);
            if (args.Handled || Command == null) return;
            object parameter = CommandParameter ?? new CheckableCommandParameter { IsChecked = IsChecked != true };
            if (Command is RoutedCommand) ((RoutedCommand)Command).Execute(parameter, this); else Command.Execute(parameter);
            UpdateState();
        }
    }

    /// <summary>A button with a gallery of choices (gallery items, each with a Tag) that its context menu shows; the chosen one is
    /// the gallery's selected item.</summary>
    [System.Windows.Markup.ContentProperty("Items")]
    public class SplitButton : Button
    {
        /// <summary>
        /// The choices open only from the context menu (right click); Actipro's split button opens
        /// them from its arrow part, while a click on the main part runs the command.
        /// </summary>
        public SplitButton()
        {
            ContextMenu = new ContextMenu();
            ContextMenu.Items.Add(Gallery);
        }

        public Gallery Gallery { get; } = new Gallery();

        public ItemCollection Items { get { return Gallery.Items; } }

        /// <summary>The gallery items of the button.</summary>
        public new System.Collections.IEnumerable LogicalChildren { get { return Gallery.Items; } }
    }

    /// <summary>A button that opens its popup content (e.g. a colour gallery) below it; its command only enables it. The popup is
    /// its logical child, so the commands of the popup's content reach the window's command bindings.</summary>
    [System.Windows.Markup.ContentProperty("PopupContent")]
    public class PopupButton : Button
    {
        private readonly System.Windows.Controls.Primitives.Popup popup = new System.Windows.Controls.Primitives.Popup { StaysOpen = false };

        public PopupButton()
        {
            popup.PlacementTarget = this;
            AddLogicalChild(popup);
        }

        public UIElement PopupContent { get { return popup.Child; } set { popup.Child = value; } }

        protected override void OnClick() { popup.IsOpen = true; }
    }

    /// <summary>A list of choices of a ribbon control.</summary>
    public class Gallery : ListBox
    {
    }

    /// <summary>One choice of a gallery.</summary>
    public class GalleryItem : ListBoxItem
    {
    }

    /// <summary>A gallery of colour swatches (standard colours with lighter and darker shades): clicking one raises ItemClick
    /// with its brush and commits it to the command; pointing at one previews it; leaving cancels the preview.</summary>
    public class ColorPickerGallery : ItemsControl
    {
        public static readonly RoutedEvent ItemClickEvent = EventManager.RegisterRoutedEvent("ItemClick", RoutingStrategy.Bubble, typeof(EventHandler<ObjectItemRoutedEventArgs>), typeof(ColorPickerGallery));
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(ColorPickerGallery));

        private Border previewed;

        public ColorPickerGallery()
        {
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(WrapPanel)));
            Width = 10 * 18;
            string lighter = SR.GetString(SRName.RibbonGalleryColorPickerStandardLighterColorCommand), darker = SR.GetString(SRName.RibbonGalleryColorPickerStandardDarkerColorCommand);
            var colors = new[] { "White", "Black", "Gray", "Red", "Orange", "Yellow", "Green", "Cyan", "Blue", "Purple" };
            foreach (int shade in new[] { 0, 1, -1 })
                foreach (string name in colors)
                {
                    Color c = (Color)ColorConverter.ConvertFromString(name);
                    byte toward = shade > 0 ? (byte)255 : (byte)0;
                    if (shade != 0) c = Color.FromRgb((byte)((c.R + toward) / 2), (byte)((c.G + toward) / 2), (byte)((c.B + toward) / 2));
                    Items.Add(new Border { Width = 16, Height = 16, Margin = new Thickness(1), BorderBrush = Brushes.Gray, BorderThickness = new Thickness(1),
                        Background = new SolidColorBrush(c), ToolTip = shade == 0 ? name : name + ", " + (shade > 0 ? lighter : darker) });
                }
        }

        public event EventHandler<ObjectItemRoutedEventArgs> ItemClick { add { AddHandler(ItemClickEvent, value); } remove { RemoveHandler(ItemClickEvent, value); } }

        public ICommand Command { get { return (ICommand)GetValue(CommandProperty); } set { SetValue(CommandProperty, value); } }

        private void Execute(ValueCommandParameterAction action, Brush brush)
        {
            var parameter = new BrushValueCommandParameter { Action = action, Value = brush, PreviewValue = brush };
            if (Command is RoutedCommand) ((RoutedCommand)Command).Execute(parameter, this); else Command?.Execute(parameter);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            var swatch = e.OriginalSource as Border;
            if (swatch == null || swatch == previewed || !Items.Contains(swatch)) return;
            previewed = swatch;
            Execute(ValueCommandParameterAction.Preview, swatch.Background);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            if (previewed != null) Execute(ValueCommandParameterAction.CancelPreview, null);
            previewed = null;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            var swatch = e.OriginalSource as Border;
            if (swatch == null || !Items.Contains(swatch)) return;
            previewed = null;
            RaiseEvent(new ObjectItemRoutedEventArgs(ItemClickEvent, this, swatch.Background));
            Execute(ValueCommandParameterAction.Commit, swatch.Background);
        }
    }
}
