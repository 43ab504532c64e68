// Stand-in for WPF's PresentationFramework under Mono, which has no WPF: the types and members that this program's assemblies
// reference, with the signatures of .NET Framework 4.8 and empty bodies; written by tools/WpfOnMono from the built
// assemblies' references. Only the test runs under Mono load it; on Windows the real WPF in the GAC is loaded.
#pragma warning disable
namespace Microsoft.Win32
{
    public class CommonDialog
    {
        public virtual global::System.Boolean? @ShowDialog() { return default; }
        public global::System.Boolean? @ShowDialog(global::System.Windows.Window @owner) { return default; }
        public CommonDialog() { }
    }
    public class FileDialog : global::Microsoft.Win32.CommonDialog
    {
        public global::System.Boolean @DereferenceLinks { get; set; }
        public global::System.String @FileName { get; set; }
        public global::System.String @Filter { get; set; }
        public global::System.String @InitialDirectory { get; set; }
        public global::System.String @Title { get; set; }
        public FileDialog() { }
    }
    public class OpenFileDialog : global::Microsoft.Win32.FileDialog
    {
        public OpenFileDialog() { }
    }
}
namespace System.Windows
{
    public partial class Application : global::System.Windows.Threading.DispatcherObject
    {
        public event global::System.Windows.Threading.DispatcherUnhandledExceptionEventHandler @DispatcherUnhandledException;
        public event global::System.Windows.ExitEventHandler @Exit;
        public global::System.Windows.Window @MainWindow { get; set; }
        public global::System.Windows.ResourceDictionary @Resources { get { return field ??= new global::System.Windows.ResourceDictionary(); } set { field = value; } }
        public global::System.Int32 @Run() { return default; }
        public global::System.Int32 @Run(global::System.Windows.Window @window) { return default; }
        public void @Shutdown() { }
        public void @Shutdown(global::System.Int32 @exitCode) { }
        public global::System.Windows.ShutdownMode @ShutdownMode { get; set; }
        public event global::System.Windows.StartupEventHandler @Startup;
        public global::System.Object @TryFindResource(global::System.Object @resourceKey) { return default; }
        public global::System.Windows.WindowCollection @Windows { get { return field ??= new global::System.Windows.WindowCollection(); } }
    }
    public class DataTemplate : global::System.Windows.FrameworkTemplate
    {
        public DataTemplate() { }
        public DataTemplate(global::System.Object @dataType) { }
    }
    public class EventSetter : global::System.Windows.SetterBase
    {
        public EventSetter() { }
        public EventSetter(global::System.Windows.RoutedEvent @routedEvent, global::System.Delegate @handler) { }
        public global::System.Windows.RoutedEvent @Event { get; set; }
        public global::System.Delegate @Handler { get; set; }
    }
    public class ExitEventArgs : global::System.EventArgs
    {
        public ExitEventArgs() { }
    }
    public delegate void ExitEventHandler(global::System.Object @sender, global::System.Windows.ExitEventArgs @e);
    public class FrameworkContentElement : global::System.Windows.ContentElement
    {
        public global::System.Windows.DependencyObject @Parent { get; }
        public FrameworkContentElement() { }
    }
    public class FrameworkElement : global::System.Windows.UIElement
    {
        public FrameworkElement() { }
        public global::System.Double @ActualHeight { get; }
        public global::System.Double @ActualWidth { get; }
        protected void @AddLogicalChild(global::System.Object @child) { }
        public global::System.Windows.Data.BindingGroup @BindingGroup { get; set; }
        public void @BringIntoView() { }
        public void @BringIntoView(global::System.Windows.Rect @targetRectangle) { }
        public global::System.Windows.Controls.ContextMenu @ContextMenu { get; set; }
        public event global::System.Windows.Controls.ContextMenuEventHandler @ContextMenuOpening;
        public global::System.Windows.Input.Cursor @Cursor { get; set; }
        public global::System.Object @DataContext { get; set; }
        public event global::System.Windows.DependencyPropertyChangedEventHandler @DataContextChanged;
        protected static readonly global::System.Windows.DependencyProperty @DefaultStyleKeyProperty = global::System.Windows.DependencyProperty.Register("DefaultStyleKey", typeof(object), typeof(FrameworkElement));
        public global::System.Object @FindName(global::System.String @name) { return default; }
        public global::System.Object @FindResource(global::System.Object @resourceKey) { return default; }
        public global::System.Windows.Data.BindingExpression @GetBindingExpression(global::System.Windows.DependencyProperty @dp) { return default; }
        protected global::System.Windows.DependencyObject @GetTemplateChild(global::System.String @childName) { return default; }
        public global::System.Double @Height { get; set; }
        public global::System.Windows.HorizontalAlignment @HorizontalAlignment { get; set; }
        public static readonly global::System.Windows.DependencyProperty @HorizontalAlignmentProperty = global::System.Windows.DependencyProperty.Register("HorizontalAlignment", typeof(object), typeof(FrameworkElement));
        public event global::System.EventHandler @Initialized;
        public global::System.Boolean @IsInitialized { get; }
        public global::System.Boolean @IsLoaded { get; }
        public global::System.Windows.Markup.XmlLanguage @Language { get; set; }
        public global::System.Windows.Media.Transform @LayoutTransform { get; set; }
        public event global::System.Windows.RoutedEventHandler @Loaded;
        public global::System.Windows.Thickness @Margin { get; set; }
        public global::System.Double @MaxWidth { get; set; }
        public global::System.Double @MinHeight { get; set; }
        public global::System.Double @MinWidth { get; set; }
        public static readonly global::System.Windows.DependencyProperty @MinWidthProperty = global::System.Windows.DependencyProperty.Register("MinWidth", typeof(object), typeof(FrameworkElement));
        public global::System.String @Name { get; set; }
        protected virtual void @OnInitialized(global::System.EventArgs @e) { }
        public global::System.Windows.DependencyObject @Parent { get; }
        public static readonly global::System.Windows.RoutedEvent @RequestBringIntoViewEvent;
        public global::System.Windows.ResourceDictionary @Resources { get { return field ??= new global::System.Windows.ResourceDictionary(); } set { field = value; } }
        public global::System.Windows.Data.BindingExpression @SetBinding(global::System.Windows.DependencyProperty @dp, global::System.String @path) { return default; }
        public global::System.Windows.Data.BindingExpressionBase @SetBinding(global::System.Windows.DependencyProperty @dp, global::System.Windows.Data.BindingBase @binding) { return default; }
        public event global::System.Windows.SizeChangedEventHandler @SizeChanged;
        public global::System.Object @Tag { get; set; }
        public global::System.Object @ToolTip { get; set; }
        public static readonly global::System.Windows.DependencyProperty @ToolTipProperty = global::System.Windows.DependencyProperty.Register("ToolTip", typeof(object), typeof(FrameworkElement));
        public event global::System.Windows.RoutedEventHandler @Unloaded;
        public global::System.Windows.VerticalAlignment @VerticalAlignment { get; set; }
        public global::System.Double @Width { get; set; }
    }
    public class FrameworkElementFactory
    {
        public FrameworkElementFactory() { }
        public FrameworkElementFactory(global::System.String @text) { }
        public FrameworkElementFactory(global::System.Type @type, global::System.String @name) { }
        public FrameworkElementFactory(global::System.Type @type) { }
        public void @AppendChild(global::System.Windows.FrameworkElementFactory @child) { }
        public void @SetBinding(global::System.Windows.DependencyProperty @dp, global::System.Windows.Data.BindingBase @binding) { }
        public void @SetValue(global::System.Windows.DependencyProperty @dp, global::System.Object @value) { }
    }
    [global::System.Flags]
    public enum FrameworkPropertyMetadataOptions : global::System.Int32
    {
        @None = unchecked((global::System.Int32)(0)),
        @AffectsMeasure = unchecked((global::System.Int32)(1)),
        @AffectsArrange = unchecked((global::System.Int32)(2)),
        @AffectsParentMeasure = unchecked((global::System.Int32)(4)),
        @AffectsParentArrange = unchecked((global::System.Int32)(8)),
        @AffectsRender = unchecked((global::System.Int32)(16)),
        @Inherits = unchecked((global::System.Int32)(32)),
        @OverridesInheritanceBehavior = unchecked((global::System.Int32)(64)),
        @NotDataBindable = unchecked((global::System.Int32)(128)),
        @BindsTwoWayByDefault = unchecked((global::System.Int32)(256)),
        @Journal = unchecked((global::System.Int32)(1024)),
        @SubPropertiesDoNotAffectRender = unchecked((global::System.Int32)(2048)),
    }
    public class FrameworkTemplate : global::System.Windows.Threading.DispatcherObject
    {
        public global::System.Object @FindName(global::System.String @name, global::System.Windows.FrameworkElement @templatedParent) { return default; }
        public global::System.Windows.FrameworkElementFactory @VisualTree { get; set; }
        public FrameworkTemplate() { }
    }
    public struct GridLength
    {
        public GridLength(global::System.Double @value, global::System.Windows.GridUnitType @type) { }
        public GridLength(global::System.Double @pixels) { }
        public static global::System.Windows.GridLength @Auto { get; set; }
    }
    public enum GridUnitType : global::System.Int32
    {
        @Auto = unchecked((global::System.Int32)(0)),
        @Pixel = unchecked((global::System.Int32)(1)),
        @Star = unchecked((global::System.Int32)(2)),
    }
    public enum HorizontalAlignment : global::System.Int32
    {
        @Left = unchecked((global::System.Int32)(0)),
        @Center = unchecked((global::System.Int32)(1)),
        @Right = unchecked((global::System.Int32)(2)),
        @Stretch = unchecked((global::System.Int32)(3)),
    }
    public static class LogicalTreeHelper
    {
        public static global::System.Collections.IEnumerable @GetChildren(global::System.Windows.DependencyObject @current) { return default; }
        public static global::System.Collections.IEnumerable @GetChildren(global::System.Windows.FrameworkContentElement @current) { return default; }
        public static global::System.Collections.IEnumerable @GetChildren(global::System.Windows.FrameworkElement @current) { return default; }
        public static global::System.Windows.DependencyObject @GetParent(global::System.Windows.DependencyObject @current) { return default; }
    }
    public enum MessageBoxButton : global::System.Int32
    {
        @OK = unchecked((global::System.Int32)(0)),
        @OKCancel = unchecked((global::System.Int32)(1)),
        @YesNoCancel = unchecked((global::System.Int32)(3)),
        @YesNo = unchecked((global::System.Int32)(4)),
    }
    public enum MessageBoxImage : global::System.Int32
    {
        @None = unchecked((global::System.Int32)(0)),
        @Hand = unchecked((global::System.Int32)(16)),
        @Question = unchecked((global::System.Int32)(32)),
        @Exclamation = unchecked((global::System.Int32)(48)),
        @Asterisk = unchecked((global::System.Int32)(64)),
        @Stop = unchecked((global::System.Int32)(16)),
        @Error = unchecked((global::System.Int32)(16)),
        @Warning = unchecked((global::System.Int32)(48)),
        @Information = unchecked((global::System.Int32)(64)),
    }
    [global::System.Flags]
    public enum MessageBoxOptions : global::System.Int32
    {
        @None = unchecked((global::System.Int32)(0)),
        @ServiceNotification = unchecked((global::System.Int32)(2097152)),
        @DefaultDesktopOnly = unchecked((global::System.Int32)(131072)),
        @RightAlign = unchecked((global::System.Int32)(524288)),
        @RtlReading = unchecked((global::System.Int32)(1048576)),
    }
    public enum MessageBoxResult : global::System.Int32
    {
        @None = unchecked((global::System.Int32)(0)),
        @OK = unchecked((global::System.Int32)(1)),
        @Cancel = unchecked((global::System.Int32)(2)),
        @Yes = unchecked((global::System.Int32)(6)),
        @No = unchecked((global::System.Int32)(7)),
    }
    public class RequestBringIntoViewEventArgs : global::System.Windows.RoutedEventArgs
    {
        public RequestBringIntoViewEventArgs() { }
    }
    public delegate void RequestBringIntoViewEventHandler(global::System.Object @sender, global::System.Windows.RequestBringIntoViewEventArgs @e);
    public enum ResizeMode : global::System.Int32
    {
        @NoResize = unchecked((global::System.Int32)(0)),
        @CanMinimize = unchecked((global::System.Int32)(1)),
        @CanResize = unchecked((global::System.Int32)(2)),
        @CanResizeWithGrip = unchecked((global::System.Int32)(3)),
    }
    public class ResourceDictionary
    {
        public global::System.Object this[global::System.Object @key] { get { return default; } set { } }
        public ResourceDictionary() { }
    }
    public class RoutedPropertyChangedEventArgs<T> : global::System.Windows.RoutedEventArgs
    {
        public RoutedPropertyChangedEventArgs() { }
    }
    public delegate void RoutedPropertyChangedEventHandler<T>(global::System.Object @sender, global::System.Windows.RoutedPropertyChangedEventArgs<T> @e);
    public class Setter : global::System.Windows.SetterBase
    {
        public Setter() { }
        public Setter(global::System.Windows.DependencyProperty @property, global::System.Object @value, global::System.String @targetName) { }
        public Setter(global::System.Windows.DependencyProperty @property, global::System.Object @value) { }
        public global::System.Windows.DependencyProperty @Property { get; set; }
        public global::System.Object @Value { get; set; }
    }
    public class SetterBase
    {
        public SetterBase() { }
    }
    public class SetterBaseCollection : global::System.Collections.ObjectModel.Collection<global::System.Windows.SetterBase>
    {
        public SetterBaseCollection() { }
    }
    public enum ShutdownMode : global::System.Byte
    {
        @OnLastWindowClose = unchecked((global::System.Byte)(0)),
        @OnMainWindowClose = unchecked((global::System.Byte)(1)),
        @OnExplicitShutdown = unchecked((global::System.Byte)(2)),
    }
    public class SizeChangedEventArgs : global::System.Windows.RoutedEventArgs
    {
        public global::System.Boolean @HeightChanged { get; }
        public global::System.Windows.Size @NewSize { get; }
        public global::System.Boolean @WidthChanged { get; }
        public SizeChangedEventArgs() { }
    }
    public delegate void SizeChangedEventHandler(global::System.Object @sender, global::System.Windows.SizeChangedEventArgs @e);
    public class StartupEventArgs : global::System.EventArgs
    {
        public StartupEventArgs() { }
    }
    public delegate void StartupEventHandler(global::System.Object @sender, global::System.Windows.StartupEventArgs @e);
    public class Style : global::System.Windows.Threading.DispatcherObject
    {
        public Style() { }
        public Style(global::System.Type @targetType, global::System.Windows.Style @basedOn) { }
        public Style(global::System.Type @targetType) { }
        public global::System.Windows.Style @BasedOn { get; set; }
        public global::System.Windows.SetterBaseCollection @Setters { get { return field ??= new global::System.Windows.SetterBaseCollection(); } }
        public global::System.Type @TargetType { get; set; }
    }
    public static class SystemColors
    {
        public static global::System.Windows.Media.SolidColorBrush @HighlightBrush { get; }
    }
    public static class SystemParameters
    {
        public static global::System.Double @MinimumHorizontalDragDistance { get; }
        public static global::System.Double @MinimumVerticalDragDistance { get; }
        public static global::System.Double @PrimaryScreenHeight { get; }
        public static global::System.Double @PrimaryScreenWidth { get; }
        public static global::System.Double @VirtualScreenHeight { get; }
        public static global::System.Double @VirtualScreenWidth { get; }
        public static global::System.Windows.Rect @WorkArea { get; }
    }
    public class TemplateBindingExtension : global::System.Windows.Markup.MarkupExtension
    {
        public TemplateBindingExtension() { }
        public TemplateBindingExtension(global::System.Windows.DependencyProperty @property) { }
        public override global::System.Object ProvideValue(global::System.IServiceProvider @serviceProvider) { return default; }
    }
    public enum VerticalAlignment : global::System.Int32
    {
        @Top = unchecked((global::System.Int32)(0)),
        @Center = unchecked((global::System.Int32)(1)),
        @Bottom = unchecked((global::System.Int32)(2)),
        @Stretch = unchecked((global::System.Int32)(3)),
    }
    public partial class Window : global::System.Windows.Controls.ContentControl
    {
        public global::System.Boolean @Activate() { return default; }
        public event global::System.EventHandler @Closed;
        public event global::System.ComponentModel.CancelEventHandler @Closing;
        public event global::System.EventHandler @ContentRendered;
        public static global::System.Windows.Window @GetWindow(global::System.Windows.DependencyObject @dependencyObject) { return default; }
        public void @Hide() { }
        public global::System.Double @Left { get; set; }
        protected virtual void @OnClosed(global::System.EventArgs @e) { }
        protected virtual void @OnContentRendered(global::System.EventArgs @e) { }
        protected virtual void @OnSourceInitialized(global::System.EventArgs @e) { }
        public global::System.Windows.Window @Owner { get; set; }
        public global::System.Windows.ResizeMode @ResizeMode { get; set; }
        public void @Show() { }
        public global::System.Boolean @ShowActivated { get; set; }
        public global::System.Boolean @ShowInTaskbar { get; set; }
        public global::System.Windows.SizeToContent @SizeToContent { get; set; }
        public event global::System.EventHandler @StateChanged;
        public global::System.String @Title { get; set; }
        public global::System.Double @Top { get; set; }
        public global::System.Boolean @Topmost { get; set; }
        public global::System.Windows.WindowStartupLocation @WindowStartupLocation { get; set; }
        public global::System.Windows.WindowState @WindowState { get; set; }
        public global::System.Windows.WindowStyle @WindowStyle { get; set; }
    }
    public enum WindowStartupLocation : global::System.Int32
    {
        @Manual = unchecked((global::System.Int32)(0)),
        @CenterScreen = unchecked((global::System.Int32)(1)),
        @CenterOwner = unchecked((global::System.Int32)(2)),
    }
    public enum WindowState : global::System.Int32
    {
        @Normal = unchecked((global::System.Int32)(0)),
        @Minimized = unchecked((global::System.Int32)(1)),
        @Maximized = unchecked((global::System.Int32)(2)),
    }
    public enum WindowStyle : global::System.Int32
    {
        @None = unchecked((global::System.Int32)(0)),
        @SingleBorderWindow = unchecked((global::System.Int32)(1)),
        @ThreeDBorderWindow = unchecked((global::System.Int32)(2)),
        @ToolWindow = unchecked((global::System.Int32)(3)),
    }
}
namespace System.Windows.Controls
{
    public class BooleanToVisibilityConverter
    {
        public BooleanToVisibilityConverter() { }
    }
    public class Border : global::System.Windows.Controls.Decorator
    {
        public Border() { }
        public global::System.Windows.Media.Brush @Background { get; set; }
        public static readonly global::System.Windows.DependencyProperty @BackgroundProperty = global::System.Windows.DependencyProperty.Register("Background", typeof(object), typeof(Border));
        public global::System.Windows.Media.Brush @BorderBrush { get; set; }
        public static readonly global::System.Windows.DependencyProperty @BorderBrushProperty = global::System.Windows.DependencyProperty.Register("BorderBrush", typeof(object), typeof(Border));
        public global::System.Windows.Thickness @BorderThickness { get; set; }
        public static readonly global::System.Windows.DependencyProperty @BorderThicknessProperty = global::System.Windows.DependencyProperty.Register("BorderThickness", typeof(object), typeof(Border));
        public global::System.Windows.Thickness @Padding { get; set; }
        public static readonly global::System.Windows.DependencyProperty @PaddingProperty = global::System.Windows.DependencyProperty.Register("Padding", typeof(object), typeof(Border));
    }
    public class Button : global::System.Windows.Controls.Primitives.ButtonBase
    {
        public Button() { }
        public global::System.Boolean @IsCancel { get; set; }
        public global::System.Boolean @IsDefault { get; set; }
    }
    public class Calendar : global::System.Windows.Controls.Control
    {
        public global::System.DateTime? @SelectedDate { get; set; }
        public event global::System.EventHandler<global::System.Windows.Controls.SelectionChangedEventArgs> @SelectedDatesChanged;
        public Calendar() { }
    }
    public class Canvas : global::System.Windows.Controls.Panel
    {
        public Canvas() { }
        public static void @SetLeft(global::System.Windows.UIElement @element, global::System.Double @length) { }
        public static void @SetTop(global::System.Windows.UIElement @element, global::System.Double @length) { }
    }
    public class CheckBox : global::System.Windows.Controls.Primitives.ToggleButton
    {
        public CheckBox() { }
    }
    public class ColumnDefinition : global::System.Windows.Controls.DefinitionBase
    {
        public ColumnDefinition() { }
        public global::System.Windows.GridLength @Width { get; set; }
    }
    public class ColumnDefinitionCollection
    {
        public void @Add(global::System.Windows.Controls.ColumnDefinition @value) { }
        public void @Clear() { }
        public ColumnDefinitionCollection() { }
    }
    public class ComboBox : global::System.Windows.Controls.Primitives.Selector
    {
        public ComboBox() { }
        protected virtual void @OnSelectionChanged(global::System.Windows.Controls.SelectionChangedEventArgs @e) { }
        public global::System.String @Text { get; set; }
    }
    public class ComboBoxItem : global::System.Windows.Controls.ListBoxItem
    {
        public ComboBoxItem() { }
    }
    public class ContentControl : global::System.Windows.Controls.Control
    {
        public ContentControl() { }
        public global::System.Object @Content { get; set; }
        public global::System.Windows.DataTemplate @ContentTemplate { get; set; }
    }
    public class ContentPresenter : global::System.Windows.FrameworkElement
    {
        public static readonly global::System.Windows.DependencyProperty @ContentSourceProperty = global::System.Windows.DependencyProperty.Register("ContentSource", typeof(object), typeof(ContentPresenter));
        public ContentPresenter() { }
    }
    public class ContextMenu : global::System.Windows.Controls.Primitives.MenuBase
    {
        public ContextMenu() { }
        public global::System.Boolean @IsOpen { get; set; }
    }
    public class ContextMenuEventArgs : global::System.Windows.RoutedEventArgs
    {
        public ContextMenuEventArgs() { }
    }
    public delegate void ContextMenuEventHandler(global::System.Object @sender, global::System.Windows.Controls.ContextMenuEventArgs @e);
    public static class ContextMenuService
    {
        public static void @SetContextMenu(global::System.Windows.DependencyObject @element, global::System.Windows.Controls.ContextMenu @value) { }
    }
    public class Control : global::System.Windows.FrameworkElement
    {
        public Control() { }
        protected virtual global::System.Windows.Size @ArrangeOverride(global::System.Windows.Size @arrangeBounds) { return default; }
        public global::System.Windows.Media.Brush @Background { get; set; }
        public static readonly global::System.Windows.DependencyProperty @BackgroundProperty = global::System.Windows.DependencyProperty.Register("Background", typeof(object), typeof(Control));
        public global::System.Windows.Media.Brush @BorderBrush { get; set; }
        public static readonly global::System.Windows.DependencyProperty @BorderBrushProperty = global::System.Windows.DependencyProperty.Register("BorderBrush", typeof(object), typeof(Control));
        public global::System.Windows.Thickness @BorderThickness { get; set; }
        public static readonly global::System.Windows.DependencyProperty @BorderThicknessProperty = global::System.Windows.DependencyProperty.Register("BorderThickness", typeof(object), typeof(Control));
        public global::System.Windows.Media.FontFamily @FontFamily { get; set; }
        public global::System.Double @FontSize { get; set; }
        public global::System.Windows.Media.Brush @Foreground { get; set; }
        public global::System.Windows.HorizontalAlignment @HorizontalContentAlignment { get; set; }
        public event global::System.Windows.Input.MouseButtonEventHandler @MouseDoubleClick;
        public static readonly global::System.Windows.RoutedEvent @MouseDoubleClickEvent;
        public global::System.Windows.Thickness @Padding { get; set; }
        public static readonly global::System.Windows.DependencyProperty @PaddingProperty = global::System.Windows.DependencyProperty.Register("Padding", typeof(object), typeof(Control));
        public global::System.Windows.Controls.ControlTemplate @Template { get; set; }
        public static readonly global::System.Windows.DependencyProperty @TemplateProperty = global::System.Windows.DependencyProperty.Register("Template", typeof(object), typeof(Control));
    }
    public class ControlTemplate : global::System.Windows.FrameworkTemplate
    {
        public ControlTemplate() { }
        public ControlTemplate(global::System.Type @targetType) { }
    }
    public class DataGrid : global::System.Windows.Controls.Primitives.MultiSelector
    {
        public DataGrid() { }
        public global::System.Boolean @AutoGenerateColumns { get; set; }
        public global::System.Boolean @BeginEdit() { return default; }
        public global::System.Boolean @BeginEdit(global::System.Windows.RoutedEventArgs @editingEventArgs) { return default; }
        public global::System.Boolean @CanUserAddRows { get; set; }
        public global::System.Windows.Style @CellStyle { get; set; }
        public global::System.Windows.Controls.DataGridClipboardCopyMode @ClipboardCopyMode { get; set; }
        public event global::System.EventHandler<global::System.Windows.Controls.DataGridColumnEventArgs> @ColumnReordered;
        public global::System.Collections.ObjectModel.ObservableCollection<global::System.Windows.Controls.DataGridColumn> @Columns { get { return field ??= new global::System.Collections.ObjectModel.ObservableCollection<global::System.Windows.Controls.DataGridColumn>(); } }
        public global::System.Boolean @CommitEdit() { return default; }
        public global::System.Boolean @CommitEdit(global::System.Windows.Controls.DataGridEditingUnit @editingUnit, global::System.Boolean @exitEditingMode) { return default; }
        public event global::System.EventHandler<global::System.Windows.Controls.DataGridRowClipboardEventArgs> @CopyingRowClipboardContent;
        public global::System.Windows.Controls.DataGridCellInfo @CurrentCell { get; set; }
        public global::System.Windows.Controls.DataGridColumn @CurrentColumn { get; set; }
        public global::System.Object @CurrentItem { get; set; }
        public global::System.Boolean @IsReadOnly { get; set; }
        protected virtual void @OnColumnHeaderDragDelta(global::System.Windows.Controls.Primitives.DragDeltaEventArgs @e) { }
        protected virtual void @OnColumnReordered(global::System.Windows.Controls.DataGridColumnEventArgs @e) { }
        protected virtual void @OnItemsChanged(global::System.Collections.Specialized.NotifyCollectionChangedEventArgs @e) { }
        protected virtual void @OnKeyDown(global::System.Windows.Input.KeyEventArgs @e) { }
        protected virtual void @OnMouseMove(global::System.Windows.Input.MouseEventArgs @e) { }
        protected virtual void @OnSelectionChanged(global::System.Windows.Controls.SelectionChangedEventArgs @e) { }
        public global::System.Windows.Controls.StyleSelector @RowStyleSelector { get; set; }
        public void @ScrollIntoView(global::System.Object @item, global::System.Windows.Controls.DataGridColumn @column) { }
        public void @ScrollIntoView(global::System.Object @item) { }
    }
    public class DataGridBoundColumn : global::System.Windows.Controls.DataGridColumn
    {
        public virtual global::System.Windows.Data.BindingBase @Binding { get; set; }
        public DataGridBoundColumn() { }
    }
    public class DataGridCell : global::System.Windows.Controls.ContentControl
    {
        public DataGridCell() { }
        public global::System.Windows.Controls.DataGridColumn @Column { get { return field ??= new global::System.Windows.Controls.DataGridColumn(); } }
    }
    public class DataGridCellEditEndingEventArgs : global::System.EventArgs
    {
        public global::System.Windows.Controls.DataGridEditAction @EditAction { get; }
        public global::System.Windows.FrameworkElement @EditingElement { get { return field ??= new global::System.Windows.FrameworkElement(); } }
        public global::System.Windows.Controls.DataGridRow @Row { get { return field ??= new global::System.Windows.Controls.DataGridRow(); } }
        public DataGridCellEditEndingEventArgs() { }
    }
    public struct DataGridCellInfo
    {
        public global::System.Windows.Controls.DataGridColumn @Column { get { return field ??= new global::System.Windows.Controls.DataGridColumn(); } }
    }
    public class DataGridCheckBoxColumn : global::System.Windows.Controls.DataGridBoundColumn
    {
        public DataGridCheckBoxColumn() { }
    }
    public struct DataGridClipboardCellContent
    {
        public global::System.Windows.Controls.DataGridColumn @Column { get { return field ??= new global::System.Windows.Controls.DataGridColumn(); } }
        public global::System.Object @Item { get; set; }
    }
    public enum DataGridClipboardCopyMode : global::System.Int32
    {
        @None = unchecked((global::System.Int32)(0)),
        @ExcludeHeader = unchecked((global::System.Int32)(1)),
        @IncludeHeader = unchecked((global::System.Int32)(2)),
    }
    public class DataGridColumn : global::System.Windows.DependencyObject
    {
        public global::System.Double @ActualWidth { get; }
        public static readonly global::System.Windows.DependencyProperty @ActualWidthProperty = global::System.Windows.DependencyProperty.Register("ActualWidth", typeof(object), typeof(DataGridColumn));
        public global::System.Boolean @CanUserSort { get; set; }
        public global::System.Windows.Style @CellStyle { get; set; }
        public global::System.Int32 @DisplayIndex { get; set; }
        public static readonly global::System.Windows.DependencyProperty @DisplayIndexProperty = global::System.Windows.DependencyProperty.Register("DisplayIndex", typeof(object), typeof(DataGridColumn));
        public global::System.Object @Header { get; set; }
        public static readonly global::System.Windows.DependencyProperty @HeaderProperty = global::System.Windows.DependencyProperty.Register("Header", typeof(object), typeof(DataGridColumn));
        public global::System.Windows.Style @HeaderStyle { get; set; }
        public global::System.Boolean @IsReadOnly { get; set; }
        protected void @NotifyPropertyChanged(global::System.String @propertyName) { }
        public global::System.ComponentModel.ListSortDirection? @SortDirection { get; set; }
        public static readonly global::System.Windows.DependencyProperty @SortDirectionProperty = global::System.Windows.DependencyProperty.Register("SortDirection", typeof(object), typeof(DataGridColumn));
        public global::System.String @SortMemberPath { get; set; }
        public global::System.Windows.Visibility @Visibility { get; set; }
        public global::System.Windows.Controls.DataGridLength @Width { get; set; }
        public static readonly global::System.Windows.DependencyProperty @WidthProperty = global::System.Windows.DependencyProperty.Register("Width", typeof(object), typeof(DataGridColumn));
        public DataGridColumn() { }
    }
    public class DataGridColumnEventArgs : global::System.EventArgs
    {
        public DataGridColumnEventArgs() { }
    }
    public enum DataGridEditAction : global::System.Int32
    {
        @Cancel = unchecked((global::System.Int32)(0)),
        @Commit = unchecked((global::System.Int32)(1)),
    }
    public enum DataGridEditingUnit : global::System.Int32
    {
        @Cell = unchecked((global::System.Int32)(0)),
        @Row = unchecked((global::System.Int32)(1)),
    }
    public struct DataGridLength
    {
        public DataGridLength(global::System.Double @value, global::System.Windows.Controls.DataGridLengthUnitType @type, global::System.Double @desiredValue, global::System.Double @displayValue) { }
        public DataGridLength(global::System.Double @value, global::System.Windows.Controls.DataGridLengthUnitType @type) { }
        public DataGridLength(global::System.Double @pixels) { }
        public global::System.Double @DisplayValue { get; set; }
        public static implicit operator global::System.Windows.Controls.DataGridLength(global::System.Double @value) { return default; }
        public global::System.Double @Value { get; set; }
    }
    public enum DataGridLengthUnitType : global::System.Int32
    {
        @Auto = unchecked((global::System.Int32)(0)),
        @Pixel = unchecked((global::System.Int32)(1)),
        @SizeToCells = unchecked((global::System.Int32)(2)),
        @SizeToHeader = unchecked((global::System.Int32)(3)),
        @Star = unchecked((global::System.Int32)(4)),
    }
    public class DataGridRow : global::System.Windows.Controls.Control
    {
        public global::System.Boolean @IsSelected { get; set; }
        public global::System.Object @Item { get; set; }
        public DataGridRow() { }
    }
    public class DataGridRowClipboardEventArgs : global::System.EventArgs
    {
        public global::System.Collections.Generic.List<global::System.Windows.Controls.DataGridClipboardCellContent> @ClipboardRowContent { get { return field ??= new global::System.Collections.Generic.List<global::System.Windows.Controls.DataGridClipboardCellContent>(); } }
        public DataGridRowClipboardEventArgs() { }
    }
    public class DataGridTextColumn : global::System.Windows.Controls.DataGridBoundColumn
    {
        public DataGridTextColumn() { }
    }
    public class DataTemplateSelector
    {
        public DataTemplateSelector() { }
    }
    public class Decorator : global::System.Windows.FrameworkElement
    {
        public Decorator() { }
        public virtual global::System.Windows.UIElement @Child { get; set; }
    }
    public class DefinitionBase : global::System.Windows.FrameworkContentElement
    {
        public DefinitionBase() { }
    }
    public enum Dock : global::System.Int32
    {
        @Left = unchecked((global::System.Int32)(0)),
        @Top = unchecked((global::System.Int32)(1)),
        @Right = unchecked((global::System.Int32)(2)),
        @Bottom = unchecked((global::System.Int32)(3)),
    }
    public class DockPanel : global::System.Windows.Controls.Panel
    {
        public DockPanel() { }
        public static readonly global::System.Windows.DependencyProperty @DockProperty = global::System.Windows.DependencyProperty.Register("Dock", typeof(object), typeof(DockPanel));
        public static void @SetDock(global::System.Windows.UIElement @element, global::System.Windows.Controls.Dock @dock) { }
    }
    public class DocumentViewer : global::System.Windows.Controls.Primitives.DocumentViewerBase
    {
        public DocumentViewer() { }
    }
    public class Grid : global::System.Windows.Controls.Panel
    {
        public Grid() { }
        public global::System.Windows.Controls.ColumnDefinitionCollection @ColumnDefinitions { get { return field ??= new global::System.Windows.Controls.ColumnDefinitionCollection(); } }
        public global::System.Windows.Controls.RowDefinitionCollection @RowDefinitions { get { return field ??= new global::System.Windows.Controls.RowDefinitionCollection(); } }
        public static void @SetColumn(global::System.Windows.UIElement @element, global::System.Int32 @value) { }
        public static void @SetColumnSpan(global::System.Windows.UIElement @element, global::System.Int32 @value) { }
        public static void @SetIsSharedSizeScope(global::System.Windows.UIElement @element, global::System.Boolean @value) { }
        public static void @SetRow(global::System.Windows.UIElement @element, global::System.Int32 @value) { }
    }
    public class GridView : global::System.Windows.Controls.ViewBase
    {
        public GridView() { }
        public global::System.Windows.Controls.GridViewColumnCollection @Columns { get { return field ??= new global::System.Windows.Controls.GridViewColumnCollection(); } }
    }
    public class GridViewColumn : global::System.Windows.DependencyObject
    {
        public GridViewColumn() { }
        public global::System.Double @ActualWidth { get; }
        public global::System.Windows.Data.BindingBase @DisplayMemberBinding { get; set; }
        public global::System.Object @Header { get; set; }
        public global::System.Double @Width { get; set; }
    }
    public class GridViewColumnCollection : global::System.Collections.ObjectModel.ObservableCollection<global::System.Windows.Controls.GridViewColumn>
    {
        public GridViewColumnCollection() { }
    }
    public class GroupBox : global::System.Windows.Controls.HeaderedContentControl
    {
        public GroupBox() { }
    }
    public class GroupStyle
    {
        public GroupStyle() { }
        public global::System.Windows.DataTemplate @HeaderTemplate { get; set; }
    }
    public class HeaderedContentControl : global::System.Windows.Controls.ContentControl
    {
        public global::System.Object @Header { get; set; }
        public static readonly global::System.Windows.DependencyProperty @HeaderProperty = global::System.Windows.DependencyProperty.Register("Header", typeof(object), typeof(HeaderedContentControl));
        public HeaderedContentControl() { }
    }
    public class HeaderedItemsControl : global::System.Windows.Controls.ItemsControl
    {
        public HeaderedItemsControl() { }
        public global::System.Object @Header { get; set; }
        public static readonly global::System.Windows.DependencyProperty @HeaderProperty = global::System.Windows.DependencyProperty.Register("Header", typeof(object), typeof(HeaderedItemsControl));
    }
    public class Image : global::System.Windows.FrameworkElement
    {
        public Image() { }
        public global::System.Windows.Media.ImageSource @Source { get; set; }
        public global::System.Windows.Media.Stretch @Stretch { get; set; }
    }
    public class ItemCollection : global::System.Windows.Data.CollectionView
    {
        public global::System.Int32 @Add(global::System.Object @newItem) { return default; }
        public void @Clear() { }
        public void @Insert(global::System.Int32 @insertIndex, global::System.Object @insertItem) { }
        public void @Remove(global::System.Object @removeItem) { }
        public global::System.Object this[global::System.Int32 @index] { get { return default; } set { } }
        public ItemCollection() { }
    }
    public class ItemContainerGenerator
    {
        public global::System.Windows.DependencyObject @ContainerFromIndex(global::System.Int32 @index) { return default; }
        public global::System.Windows.DependencyObject @ContainerFromItem(global::System.Object @item) { return default; }
        public ItemContainerGenerator() { }
    }
    public class ItemsControl : global::System.Windows.Controls.Control
    {
        public ItemsControl() { }
        public static global::System.Windows.DependencyObject @ContainerFromElement(global::System.Windows.Controls.ItemsControl @itemsControl, global::System.Windows.DependencyObject @element) { return default; }
        public global::System.Windows.DependencyObject @ContainerFromElement(global::System.Windows.DependencyObject @element) { return default; }
        public global::System.String @DisplayMemberPath { get; set; }
        public global::System.Collections.ObjectModel.ObservableCollection<global::System.Windows.Controls.GroupStyle> @GroupStyle { get { return field ??= new global::System.Collections.ObjectModel.ObservableCollection<global::System.Windows.Controls.GroupStyle>(); } }
        public global::System.Boolean @HasItems { get; }
        public global::System.Windows.Controls.ItemContainerGenerator @ItemContainerGenerator { get { return field ??= new global::System.Windows.Controls.ItemContainerGenerator(); } }
        public global::System.Windows.Style @ItemContainerStyle { get; set; }
        public global::System.Windows.Controls.StyleSelector @ItemContainerStyleSelector { get; set; }
        public static readonly global::System.Windows.DependencyProperty @ItemContainerStyleSelectorProperty = global::System.Windows.DependencyProperty.Register("ItemContainerStyleSelector", typeof(object), typeof(ItemsControl));
        public global::System.Windows.Controls.ItemCollection @Items { get { return field ??= new global::System.Windows.Controls.ItemCollection(); } }
        public global::System.Windows.Controls.ItemsPanelTemplate @ItemsPanel { get; set; }
        public static readonly global::System.Windows.DependencyProperty @ItemsPanelProperty = global::System.Windows.DependencyProperty.Register("ItemsPanel", typeof(object), typeof(ItemsControl));
        public global::System.Collections.IEnumerable @ItemsSource { get; set; }
        public static readonly global::System.Windows.DependencyProperty @ItemsSourceProperty = global::System.Windows.DependencyProperty.Register("ItemsSource", typeof(object), typeof(ItemsControl));
        public global::System.Windows.DataTemplate @ItemTemplate { get; set; }
    }
    public class ItemsPanelTemplate : global::System.Windows.FrameworkTemplate
    {
        public ItemsPanelTemplate() { }
        public ItemsPanelTemplate(global::System.Windows.FrameworkElementFactory @root) { }
    }
    public class ItemsPresenter : global::System.Windows.FrameworkElement
    {
        public ItemsPresenter() { }
    }
    public class Label : global::System.Windows.Controls.ContentControl
    {
        public Label() { }
    }
    public class ListBox : global::System.Windows.Controls.Primitives.Selector
    {
        public ListBox() { }
        public void @ScrollIntoView(global::System.Object @item) { }
        public global::System.Collections.IList @SelectedItems { get { return field ??= new global::System.Collections.ArrayList(); } }
    }
    public class ListBoxItem : global::System.Windows.Controls.ContentControl
    {
        public ListBoxItem() { }
        public global::System.Boolean @IsSelected { get; set; }
        public event global::System.Windows.RoutedEventHandler @Selected;
    }
    public class ListView : global::System.Windows.Controls.ListBox
    {
        public ListView() { }
        public global::System.Windows.Controls.ViewBase @View { get; set; }
    }
    public class ListViewItem : global::System.Windows.Controls.ListBoxItem
    {
        public ListViewItem() { }
    }
    public class Menu : global::System.Windows.Controls.Primitives.MenuBase
    {
        public Menu() { }
    }
    public class MenuItem : global::System.Windows.Controls.HeaderedItemsControl
    {
        public MenuItem() { }
        public event global::System.Windows.RoutedEventHandler @Click;
        public global::System.Windows.Input.ICommand @Command { get; set; }
        public static readonly global::System.Windows.DependencyProperty @CommandParameterProperty = global::System.Windows.DependencyProperty.Register("CommandParameter", typeof(object), typeof(MenuItem));
        public static readonly global::System.Windows.DependencyProperty @CommandProperty = global::System.Windows.DependencyProperty.Register("Command", typeof(object), typeof(MenuItem));
        public static readonly global::System.Windows.DependencyProperty @IconProperty = global::System.Windows.DependencyProperty.Register("Icon", typeof(object), typeof(MenuItem));
        public global::System.Boolean @IsCheckable { get; set; }
        public global::System.Boolean @IsChecked { get; set; }
        public static readonly global::System.Windows.DependencyProperty @IsCheckedProperty = global::System.Windows.DependencyProperty.Register("IsChecked", typeof(object), typeof(MenuItem));
    }
    public enum Orientation : global::System.Int32
    {
        @Horizontal = unchecked((global::System.Int32)(0)),
        @Vertical = unchecked((global::System.Int32)(1)),
    }
    public struct PageRange
    {
        public global::System.Int32 @PageFrom { get; set; }
        public global::System.Int32 @PageTo { get; set; }
    }
    public enum PageRangeSelection : global::System.Int32
    {
        @AllPages = unchecked((global::System.Int32)(0)),
        @UserPages = unchecked((global::System.Int32)(1)),
        @CurrentPage = unchecked((global::System.Int32)(2)),
        @SelectedPages = unchecked((global::System.Int32)(3)),
    }
    public class Panel : global::System.Windows.FrameworkElement
    {
        public Panel() { }
        public global::System.Windows.Media.Brush @Background { get; set; }
        public global::System.Windows.Controls.UIElementCollection @Children { get { return field ??= new global::System.Windows.Controls.UIElementCollection(); } }
        protected global::System.Windows.Controls.UIElementCollection @InternalChildren { get { return field ??= new global::System.Windows.Controls.UIElementCollection(); } }
        public static void @SetZIndex(global::System.Windows.UIElement @element, global::System.Int32 @value) { }
    }
    public class PasswordBox : global::System.Windows.Controls.Control
    {
        public global::System.String @Password { get; set; }
        public void @SelectAll() { }
        public PasswordBox() { }
    }
    public class PrintDialog
    {
        public PrintDialog() { }
        public global::System.Windows.Controls.PageRange @PageRange { get; set; }
        public global::System.Windows.Controls.PageRangeSelection @PageRangeSelection { get; set; }
        public void @PrintDocument(global::System.Windows.Documents.DocumentPaginator @documentPaginator, global::System.String @description) { }
        public global::System.Printing.PrintQueue @PrintQueue { get; set; }
        public global::System.Printing.PrintTicket @PrintTicket { get; set; }
        public global::System.Boolean? @ShowDialog() { return default; }
        public global::System.Boolean @UserPageRangeEnabled { get; set; }
    }
    public class ProgressBar : global::System.Windows.Controls.Primitives.RangeBase
    {
        public ProgressBar() { }
    }
    public class RadioButton : global::System.Windows.Controls.Primitives.ToggleButton
    {
        public RadioButton() { }
    }
    public class RichTextBox : global::System.Windows.Controls.Primitives.TextBoxBase
    {
        public RichTextBox() { }
        public RichTextBox(global::System.Windows.Documents.FlowDocument @document) { }
        public global::System.Windows.Documents.TextPointer @CaretPosition { get; set; }
        public global::System.Windows.Documents.FlowDocument @Document { get; set; }
        public global::System.Windows.Documents.TextSelection @Selection { get { return field ??= new global::System.Windows.Documents.TextSelection(); } }
    }
    public class RowDefinition : global::System.Windows.Controls.DefinitionBase
    {
        public RowDefinition() { }
        public global::System.Windows.GridLength @Height { get; set; }
    }
    public class RowDefinitionCollection
    {
        public void @Add(global::System.Windows.Controls.RowDefinition @value) { }
        public global::System.Int32 @Count { get; }
        public void @RemoveAt(global::System.Int32 @index) { }
        public RowDefinitionCollection() { }
    }
    public enum ScrollBarVisibility : global::System.Int32
    {
        @Disabled = unchecked((global::System.Int32)(0)),
        @Auto = unchecked((global::System.Int32)(1)),
        @Hidden = unchecked((global::System.Int32)(2)),
        @Visible = unchecked((global::System.Int32)(3)),
    }
    public class ScrollViewer : global::System.Windows.Controls.ContentControl
    {
        public global::System.Double @HorizontalOffset { get; }
        public void @ScrollToHorizontalOffset(global::System.Double @offset) { }
        public void @ScrollToVerticalOffset(global::System.Double @offset) { }
        public static void @SetCanContentScroll(global::System.Windows.DependencyObject @element, global::System.Boolean @canContentScroll) { }
        public static void @SetHorizontalScrollBarVisibility(global::System.Windows.DependencyObject @element, global::System.Windows.Controls.ScrollBarVisibility @horizontalScrollBarVisibility) { }
        public static void @SetVerticalScrollBarVisibility(global::System.Windows.DependencyObject @element, global::System.Windows.Controls.ScrollBarVisibility @verticalScrollBarVisibility) { }
        public global::System.Double @VerticalOffset { get; }
        public ScrollViewer() { }
    }
    public class SelectionChangedEventArgs : global::System.Windows.RoutedEventArgs
    {
        public global::System.Collections.IList @AddedItems { get { return field ??= new global::System.Collections.ArrayList(); } }
        public global::System.Collections.IList @RemovedItems { get { return field ??= new global::System.Collections.ArrayList(); } }
        public SelectionChangedEventArgs() { }
    }
    public delegate void SelectionChangedEventHandler(global::System.Object @sender, global::System.Windows.Controls.SelectionChangedEventArgs @e);
    public class Separator : global::System.Windows.Controls.Control
    {
        public Separator() { }
    }
    public class Slider : global::System.Windows.Controls.Primitives.RangeBase
    {
        public Slider() { }
        public global::System.Boolean @IsSelectionRangeEnabled { get; set; }
    }
    public class StackPanel : global::System.Windows.Controls.Panel
    {
        public StackPanel() { }
        public global::System.Windows.Controls.Orientation @Orientation { get; set; }
    }
    public class StyleSelector
    {
        public StyleSelector() { }
    }
    public class TabControl : global::System.Windows.Controls.Primitives.Selector
    {
        public TabControl() { }
        protected virtual void @OnSelectionChanged(global::System.Windows.Controls.SelectionChangedEventArgs @e) { }
    }
    public class TabItem : global::System.Windows.Controls.HeaderedContentControl
    {
        public TabItem() { }
        public global::System.Boolean @IsSelected { get; set; }
    }
    public class TextBlock : global::System.Windows.FrameworkElement
    {
        public TextBlock() { }
        public TextBlock(global::System.Windows.Documents.Inline @inline) { }
        public static readonly global::System.Windows.DependencyProperty @BackgroundProperty = global::System.Windows.DependencyProperty.Register("Background", typeof(object), typeof(TextBlock));
        public global::System.Double @FontSize { get; set; }
        public global::System.Windows.FontWeight @FontWeight { get; set; }
        public static readonly global::System.Windows.DependencyProperty @FontWeightProperty = global::System.Windows.DependencyProperty.Register("FontWeight", typeof(object), typeof(TextBlock));
        public static readonly global::System.Windows.DependencyProperty @ForegroundProperty = global::System.Windows.DependencyProperty.Register("Foreground", typeof(object), typeof(TextBlock));
        public global::System.Windows.Thickness @Padding { get; set; }
        public static readonly global::System.Windows.DependencyProperty @PaddingProperty = global::System.Windows.DependencyProperty.Register("Padding", typeof(object), typeof(TextBlock));
        public global::System.String @Text { get; set; }
        public global::System.Windows.TextAlignment @TextAlignment { get; set; }
        public static readonly global::System.Windows.DependencyProperty @TextAlignmentProperty = global::System.Windows.DependencyProperty.Register("TextAlignment", typeof(object), typeof(TextBlock));
        public static readonly global::System.Windows.DependencyProperty @TextProperty = global::System.Windows.DependencyProperty.Register("Text", typeof(object), typeof(TextBlock));
        public global::System.Windows.TextWrapping @TextWrapping { get; set; }
    }
    public class TextBox : global::System.Windows.Controls.Primitives.TextBoxBase
    {
        public TextBox() { }
        public global::System.Int32 @GetCharacterIndexFromPoint(global::System.Windows.Point @point, global::System.Boolean @snapToText) { return default; }
        public void @Select(global::System.Int32 @start, global::System.Int32 @length) { }
        public global::System.Int32 @SelectionLength { get; set; }
        public global::System.Int32 @SelectionStart { get; set; }
        public global::System.String @Text { get; set; }
        public static readonly global::System.Windows.DependencyProperty @TextProperty = global::System.Windows.DependencyProperty.Register("Text", typeof(object), typeof(TextBox));
    }
    public class TextChangedEventArgs : global::System.Windows.RoutedEventArgs
    {
        public TextChangedEventArgs() { }
    }
    public delegate void TextChangedEventHandler(global::System.Object @sender, global::System.Windows.Controls.TextChangedEventArgs @e);
    public class ToolTip : global::System.Windows.Controls.ContentControl
    {
        public ToolTip() { }
        protected virtual void @OnClosed(global::System.Windows.RoutedEventArgs @e) { }
        protected virtual void @OnOpened(global::System.Windows.RoutedEventArgs @e) { }
    }
    public class TreeView : global::System.Windows.Controls.ItemsControl
    {
        public global::System.Object @SelectedItem { get; }
        public event global::System.Windows.RoutedPropertyChangedEventHandler<global::System.Object> @SelectedItemChanged;
        public static readonly global::System.Windows.RoutedEvent @SelectedItemChangedEvent;
        public TreeView() { }
    }
    public class TreeViewItem : global::System.Windows.Controls.HeaderedItemsControl
    {
        public global::System.Boolean @IsSelected { get; set; }
        public static readonly global::System.Windows.RoutedEvent @UnselectedEvent;
        public TreeViewItem() { }
    }
    public class UserControl : global::System.Windows.Controls.ContentControl
    {
        public UserControl() { }
    }
    public static class Validation
    {
        public static readonly global::System.Windows.RoutedEvent @ErrorEvent;
        public static global::System.Boolean @GetHasError(global::System.Windows.DependencyObject @element) { return default; }
    }
    public enum ValidationErrorEventAction : global::System.Int32
    {
        @Added = unchecked((global::System.Int32)(0)),
        @Removed = unchecked((global::System.Int32)(1)),
    }
    public class ValidationErrorEventArgs : global::System.Windows.RoutedEventArgs
    {
        public global::System.Windows.Controls.ValidationErrorEventAction @Action { get; }
        public ValidationErrorEventArgs() { }
    }
    public class ValidationResult
    {
        public ValidationResult(global::System.Boolean @isValid, global::System.Object @errorContent) { }
        public static global::System.Windows.Controls.ValidationResult @ValidResult { get; }
        public ValidationResult() { }
    }
    public class ValidationRule
    {
        public ValidationRule() { }
        public ValidationRule(global::System.Windows.Controls.ValidationStep @validationStep, global::System.Boolean @validatesOnTargetUpdated) { }
    }
    public enum ValidationStep : global::System.Int32
    {
        @RawProposedValue = unchecked((global::System.Int32)(0)),
        @ConvertedProposedValue = unchecked((global::System.Int32)(1)),
        @UpdatedValue = unchecked((global::System.Int32)(2)),
        @CommittedValue = unchecked((global::System.Int32)(3)),
    }
    public class ViewBase : global::System.Windows.DependencyObject
    {
        public ViewBase() { }
    }
    public class WrapPanel : global::System.Windows.Controls.Panel
    {
        public WrapPanel() { }
    }
}
namespace System.Windows.Controls.Primitives
{
    public class ButtonBase : global::System.Windows.Controls.ContentControl
    {
        public event global::System.Windows.RoutedEventHandler @Click;
        public static readonly global::System.Windows.RoutedEvent @ClickEvent;
        public global::System.Windows.Input.ICommand @Command { get; set; }
        public ButtonBase() { }
    }
    public class DataGridCellsPresenter : global::System.Windows.Controls.ItemsControl
    {
        public DataGridCellsPresenter() { }
    }
    public class DataGridColumnHeader : global::System.Windows.Controls.Primitives.ButtonBase
    {
        public DataGridColumnHeader() { }
    }
    public class DataGridColumnHeadersPresenter : global::System.Windows.Controls.ItemsControl
    {
        public DataGridColumnHeadersPresenter() { }
    }
    public class DocumentViewerBase : global::System.Windows.Controls.Control
    {
        public static readonly global::System.Windows.DependencyProperty @DocumentProperty = global::System.Windows.DependencyProperty.Register("Document", typeof(object), typeof(DocumentViewerBase));
        public DocumentViewerBase() { }
    }
    public class DragDeltaEventArgs : global::System.Windows.RoutedEventArgs
    {
        public DragDeltaEventArgs() { }
    }
    public static class LayoutInformation
    {
        public static global::System.Windows.Rect @GetLayoutSlot(global::System.Windows.FrameworkElement @element) { return default; }
    }
    public class MenuBase : global::System.Windows.Controls.ItemsControl
    {
        public MenuBase() { }
    }
    public class MultiSelector : global::System.Windows.Controls.Primitives.Selector
    {
        protected void @BeginUpdateSelectedItems() { }
        protected void @EndUpdateSelectedItems() { }
        public global::System.Collections.IList @SelectedItems { get { return field ??= new global::System.Collections.ArrayList(); } }
        public MultiSelector() { }
    }
    public class Popup : global::System.Windows.FrameworkElement
    {
        public Popup() { }
        public global::System.Windows.UIElement @Child { get; set; }
        public global::System.Boolean @IsOpen { get; set; }
        public global::System.Windows.UIElement @PlacementTarget { get; set; }
        public global::System.Boolean @StaysOpen { get; set; }
    }
    public class RangeBase : global::System.Windows.Controls.Control
    {
        public global::System.Double @Maximum { get; set; }
        public global::System.Double @Value { get; set; }
        public event global::System.Windows.RoutedPropertyChangedEventHandler<global::System.Double> @ValueChanged;
        public RangeBase() { }
    }
    public class Selector : global::System.Windows.Controls.ItemsControl
    {
        protected virtual void @OnInitialized(global::System.EventArgs @e) { }
        protected virtual void @OnItemsSourceChanged(global::System.Collections.IEnumerable @oldValue, global::System.Collections.IEnumerable @newValue) { }
        public global::System.Int32 @SelectedIndex { get; set; }
        public global::System.Object @SelectedItem { get; set; }
        public static readonly global::System.Windows.DependencyProperty @SelectedItemProperty = global::System.Windows.DependencyProperty.Register("SelectedItem", typeof(object), typeof(Selector));
        public global::System.Object @SelectedValue { get; set; }
        public static readonly global::System.Windows.DependencyProperty @SelectedValueProperty = global::System.Windows.DependencyProperty.Register("SelectedValue", typeof(object), typeof(Selector));
        public event global::System.Windows.Controls.SelectionChangedEventHandler @SelectionChanged;
        public Selector() { }
    }
    public class TextBoxBase : global::System.Windows.Controls.Control
    {
        public static readonly global::System.Windows.DependencyProperty @AcceptsReturnProperty = global::System.Windows.DependencyProperty.Register("AcceptsReturn", typeof(object), typeof(TextBoxBase));
        public global::System.Windows.Controls.ScrollBarVisibility @HorizontalScrollBarVisibility { get; set; }
        public global::System.Boolean @IsReadOnly { get; set; }
        public virtual void @OnApplyTemplate() { }
        protected virtual void @OnLostFocus(global::System.Windows.RoutedEventArgs @e) { }
        protected virtual void @OnMouseWheel(global::System.Windows.Input.MouseWheelEventArgs @e) { }
        public void @ScrollToEnd() { }
        public void @SelectAll() { }
        public event global::System.Windows.Controls.TextChangedEventHandler @TextChanged;
        public static readonly global::System.Windows.RoutedEvent @TextChangedEvent;
        public global::System.Windows.Controls.ScrollBarVisibility @VerticalScrollBarVisibility { get; set; }
        public TextBoxBase() { }
    }
    public class Thumb : global::System.Windows.Controls.Control
    {
        public Thumb() { }
    }
    public class ToggleButton : global::System.Windows.Controls.Primitives.ButtonBase
    {
        public event global::System.Windows.RoutedEventHandler @Checked;
        public global::System.Boolean? @IsChecked { get; set; }
        public static readonly global::System.Windows.DependencyProperty @IsCheckedProperty = global::System.Windows.DependencyProperty.Register("IsChecked", typeof(object), typeof(ToggleButton));
        public event global::System.Windows.RoutedEventHandler @Unchecked;
        public ToggleButton() { }
    }
}
namespace System.Windows.Data
{
    public class Binding : global::System.Windows.Data.BindingBase
    {
        public Binding() { }
        public Binding(global::System.String @path) { }
        public global::System.Windows.Data.IValueConverter @Converter { get; set; }
        public global::System.Globalization.CultureInfo @ConverterCulture { get; set; }
        public global::System.Object @ConverterParameter { get; set; }
        public global::System.Windows.Data.BindingMode @Mode { get; set; }
        public global::System.Object @Source { get; set; }
        public static readonly global::System.Windows.RoutedEvent @SourceUpdatedEvent;
        public global::System.Windows.Data.UpdateSourceTrigger @UpdateSourceTrigger { get; set; }
        public global::System.Boolean @ValidatesOnExceptions { get; set; }
    }
    public class BindingBase : global::System.Windows.Markup.MarkupExtension
    {
        public global::System.String @StringFormat { get; set; }
        public BindingBase() { }
        public override global::System.Object ProvideValue(global::System.IServiceProvider @serviceProvider) { return default; }
    }
    public class BindingExpression : global::System.Windows.Data.BindingExpressionBase
    {
        public global::System.Windows.Data.Binding @ParentBinding { get { return field ??= new global::System.Windows.Data.Binding(); } }
        public BindingExpression() { }
    }
    public class BindingExpressionBase : global::System.Windows.Expression
    {
        public virtual void @UpdateTarget() { }
        public BindingExpressionBase() { }
    }
    public class BindingGroup : global::System.Windows.DependencyObject
    {
        public global::System.Collections.IList @Items { get { return field ??= new global::System.Collections.ArrayList(); } }
        public global::System.Boolean @ValidateWithoutUpdate() { return default; }
        public BindingGroup() { }
    }
    public enum BindingMode : global::System.Int32
    {
        @TwoWay = unchecked((global::System.Int32)(0)),
        @OneWay = unchecked((global::System.Int32)(1)),
        @OneTime = unchecked((global::System.Int32)(2)),
        @OneWayToSource = unchecked((global::System.Int32)(3)),
        @Default = unchecked((global::System.Int32)(4)),
    }
    public static class BindingOperations
    {
        public static void @ClearBinding(global::System.Windows.DependencyObject @target, global::System.Windows.DependencyProperty @dp) { }
        public static global::System.Windows.Data.BindingExpressionBase @SetBinding(global::System.Windows.DependencyObject @target, global::System.Windows.DependencyProperty @dp, global::System.Windows.Data.BindingBase @binding) { return default; }
    }
    public class CollectionContainer : global::System.Windows.DependencyObject
    {
        public CollectionContainer() { }
        public global::System.Collections.IEnumerable @Collection { get; set; }
    }
    public partial class CollectionView : global::System.Windows.Threading.DispatcherObject
    {
        public virtual global::System.Boolean @Contains(global::System.Object @item) { return default; }
        public virtual global::System.Int32 @Count { get; }
        public virtual global::System.Collections.ObjectModel.ObservableCollection<global::System.ComponentModel.GroupDescription> @GroupDescriptions { get { return field ??= new global::System.Collections.ObjectModel.ObservableCollection<global::System.ComponentModel.GroupDescription>(); } }
        public virtual global::System.Int32 @IndexOf(global::System.Object @item) { return default; }
        public virtual global::System.Boolean @MoveCurrentTo(global::System.Object @item) { return default; }
        public virtual void @Refresh() { }
        public virtual global::System.ComponentModel.SortDescriptionCollection @SortDescriptions { get { return field ??= new global::System.ComponentModel.SortDescriptionCollection(); } }
        public CollectionView() { }
    }
    public class CollectionViewGroup
    {
        public global::System.Int32 @ItemCount { get; }
        public global::System.Collections.ObjectModel.ReadOnlyObservableCollection<global::System.Object> @Items { get; }
        public CollectionViewGroup() { }
    }
    public partial class CollectionViewSource : global::System.Windows.DependencyObject
    {
        public CollectionViewSource() { }
        public event global::System.Windows.Data.FilterEventHandler @Filter;
        public global::System.Collections.ObjectModel.ObservableCollection<global::System.ComponentModel.GroupDescription> @GroupDescriptions { get { return field ??= new global::System.Collections.ObjectModel.ObservableCollection<global::System.ComponentModel.GroupDescription>(); } }
        public global::System.Object @Source { get; set; }
        public global::System.ComponentModel.ICollectionView @View { get; }
    }
    public class CompositeCollection
    {
        public CompositeCollection() { }
        public CompositeCollection(global::System.Int32 @capacity) { }
        public global::System.Int32 @Add(global::System.Object @newItem) { return default; }
    }
    public class DataTransferEventArgs : global::System.Windows.RoutedEventArgs
    {
        public DataTransferEventArgs() { }
    }
    public class FilterEventArgs : global::System.EventArgs
    {
        public global::System.Boolean @Accepted { get; set; }
        public global::System.Object @Item { get; }
        public FilterEventArgs() { }
    }
    public delegate void FilterEventHandler(global::System.Object @sender, global::System.Windows.Data.FilterEventArgs @e);
    public interface IMultiValueConverter
    {
        global::System.Object @Convert(global::System.Object[] @values, global::System.Type @targetType, global::System.Object @parameter, global::System.Globalization.CultureInfo @culture);
        global::System.Object[] @ConvertBack(global::System.Object @value, global::System.Type[] @targetTypes, global::System.Object @parameter, global::System.Globalization.CultureInfo @culture);
    }
    public interface IValueConverter
    {
        global::System.Object @Convert(global::System.Object @value, global::System.Type @targetType, global::System.Object @parameter, global::System.Globalization.CultureInfo @culture);
        global::System.Object @ConvertBack(global::System.Object @value, global::System.Type @targetType, global::System.Object @parameter, global::System.Globalization.CultureInfo @culture);
    }
    public class ListCollectionView : global::System.Windows.Data.CollectionView
    {
        public ListCollectionView(global::System.Collections.IList @list) { }
        public ListCollectionView() { }
    }
    public class PropertyGroupDescription : global::System.ComponentModel.GroupDescription
    {
        public PropertyGroupDescription() { }
        public PropertyGroupDescription(global::System.String @propertyName, global::System.Windows.Data.IValueConverter @converter, global::System.StringComparison @stringComparison) { }
        public PropertyGroupDescription(global::System.String @propertyName, global::System.Windows.Data.IValueConverter @converter) { }
        public PropertyGroupDescription(global::System.String @propertyName) { }
        public override global::System.Object GroupNameFromItem(global::System.Object @item, global::System.Int32 @level, global::System.Globalization.CultureInfo @culture) { return default; }
    }
    public enum UpdateSourceTrigger : global::System.Int32
    {
        @Default = unchecked((global::System.Int32)(0)),
        @PropertyChanged = unchecked((global::System.Int32)(1)),
        @LostFocus = unchecked((global::System.Int32)(2)),
        @Explicit = unchecked((global::System.Int32)(3)),
    }
    public class ValueConversionAttribute : global::System.Attribute
    {
        public ValueConversionAttribute(global::System.Type @sourceType, global::System.Type @targetType) { }
        public ValueConversionAttribute() { }
    }
}
namespace System.Windows.Documents
{
    public class Adorner : global::System.Windows.FrameworkElement
    {
        public Adorner(global::System.Windows.UIElement @adornedElement) { }
        public global::System.Windows.UIElement @AdornedElement { get { return field ??= new global::System.Windows.UIElement(); } }
        public Adorner() { }
    }
    public partial class AdornerLayer : global::System.Windows.FrameworkElement
    {
        public void @Add(global::System.Windows.Documents.Adorner @adorner) { }
        public void @Remove(global::System.Windows.Documents.Adorner @adorner) { }
        public void @Update() { }
        public void @Update(global::System.Windows.UIElement @element) { }
        public AdornerLayer() { }
    }
    public class Block : global::System.Windows.Documents.TextElement
    {
        public Block() { }
    }
    public class BlockCollection : global::System.Windows.Documents.TextElementCollection<global::System.Windows.Documents.Block>
    {
        public BlockCollection() { }
    }
    public class Bold : global::System.Windows.Documents.Span
    {
        public Bold() { }
        public Bold(global::System.Windows.Documents.Inline @childInline, global::System.Windows.Documents.TextPointer @insertionPosition) { }
        public Bold(global::System.Windows.Documents.Inline @childInline) { }
        public Bold(global::System.Windows.Documents.TextPointer @start, global::System.Windows.Documents.TextPointer @end) { }
    }
    public class FixedDocument : global::System.Windows.FrameworkContentElement
    {
        public FixedDocument() { }
        public global::System.Windows.Documents.DocumentPaginator @DocumentPaginator { get { return field ??= new global::System.Windows.Documents.DocumentPaginator(); } }
        public global::System.Windows.Documents.PageContentCollection @Pages { get { return field ??= new global::System.Windows.Documents.PageContentCollection(); } }
    }
    public class FixedDocumentSequence : global::System.Windows.FrameworkContentElement
    {
        public FixedDocumentSequence() { }
    }
    public class FixedPage : global::System.Windows.FrameworkElement
    {
        public FixedPage() { }
        public global::System.Windows.Controls.UIElementCollection @Children { get { return field ??= new global::System.Windows.Controls.UIElementCollection(); } }
    }
    public class FlowDocument : global::System.Windows.FrameworkContentElement
    {
        public FlowDocument() { }
        public FlowDocument(global::System.Windows.Documents.Block @block) { }
        public global::System.Windows.Documents.BlockCollection @Blocks { get { return field ??= new global::System.Windows.Documents.BlockCollection(); } }
        public global::System.Windows.Documents.TextPointer @ContentEnd { get { return field ??= new global::System.Windows.Documents.TextPointer(); } }
        public global::System.Windows.Documents.TextPointer @ContentStart { get { return field ??= new global::System.Windows.Documents.TextPointer(); } }
    }
    public class Inline : global::System.Windows.Documents.TextElement
    {
        public Inline() { }
    }
    public class InlineCollection : global::System.Windows.Documents.TextElementCollection<global::System.Windows.Documents.Inline>
    {
        public InlineCollection() { }
    }
    public class LineBreak : global::System.Windows.Documents.Inline
    {
        public LineBreak() { }
        public LineBreak(global::System.Windows.Documents.TextPointer @insertionPosition) { }
    }
    public class PageContent : global::System.Windows.FrameworkElement
    {
        public PageContent() { }
    }
    public class PageContentCollection
    {
        public global::System.Int32 @Add(global::System.Windows.Documents.PageContent @newPageContent) { return default; }
        public PageContentCollection() { }
    }
    public class Paragraph : global::System.Windows.Documents.Block
    {
        public Paragraph() { }
        public Paragraph(global::System.Windows.Documents.Inline @inline) { }
        public global::System.Windows.Documents.InlineCollection @Inlines { get { return field ??= new global::System.Windows.Documents.InlineCollection(); } }
    }
    public class Run : global::System.Windows.Documents.Inline
    {
        public Run() { }
        public Run(global::System.String @text, global::System.Windows.Documents.TextPointer @insertionPosition) { }
        public Run(global::System.String @text) { }
    }
    public class Section : global::System.Windows.Documents.Block
    {
        public Section() { }
    }
    public class Span : global::System.Windows.Documents.Inline
    {
        public Span() { }
    }
    public class TextElement : global::System.Windows.FrameworkContentElement
    {
        public global::System.Windows.Media.Brush @Foreground { get; set; }
        public TextElement() { }
    }
    public class TextElementCollection<TextElementType>
    {
        public void @Add(TextElementType @item) { }
        public void @Clear() { }
        public TextElementCollection() { }
    }
    public class TextPointer : global::System.Windows.Documents.ContentPosition
    {
        public void @InsertTextInRun(global::System.String @textData) { }
        public TextPointer() { }
    }
    public class TextRange
    {
        public TextRange(global::System.Windows.Documents.TextPointer @position1, global::System.Windows.Documents.TextPointer @position2) { }
        public void @Load(global::System.IO.Stream @stream, global::System.String @dataFormat) { }
        public void @Save(global::System.IO.Stream @stream, global::System.String @dataFormat, global::System.Boolean @preserveTextElements) { }
        public void @Save(global::System.IO.Stream @stream, global::System.String @dataFormat) { }
        public global::System.Windows.Documents.TextPointer @Start { get { return field ??= new global::System.Windows.Documents.TextPointer(); } }
        public TextRange() { }
    }
    public class TextSelection : global::System.Windows.Documents.TextRange
    {
        public TextSelection() { }
    }
}
namespace System.Windows.Documents.Serialization
{
    public class SerializerWriter
    {
        public virtual void @Write(global::System.Windows.Documents.DocumentPaginator @documentPaginator, global::System.Printing.PrintTicket @printTicket) { }
        public virtual void @Write(global::System.Windows.Documents.DocumentPaginator @documentPaginator) { }
        public virtual void @Write(global::System.Windows.Documents.FixedDocument @fixedDocument, global::System.Printing.PrintTicket @printTicket) { }
        public virtual void @Write(global::System.Windows.Documents.FixedDocument @fixedDocument) { }
        public virtual void @Write(global::System.Windows.Documents.FixedDocumentSequence @fixedDocumentSequence, global::System.Printing.PrintTicket @printTicket) { }
        public virtual void @Write(global::System.Windows.Documents.FixedDocumentSequence @fixedDocumentSequence) { }
        public virtual void @Write(global::System.Windows.Documents.FixedPage @fixedPage, global::System.Printing.PrintTicket @printTicket) { }
        public virtual void @Write(global::System.Windows.Documents.FixedPage @fixedPage) { }
        public virtual void @Write(global::System.Windows.Media.Visual @visual, global::System.Printing.PrintTicket @printTicket) { }
        public virtual void @Write(global::System.Windows.Media.Visual @visual) { }
        public SerializerWriter() { }
    }
}
namespace System.Windows.Interop
{
    public class WindowInteropHelper
    {
        public WindowInteropHelper(global::System.Windows.Window @window) { }
        public global::System.IntPtr @Handle { get; }
        public global::System.IntPtr @Owner { get; set; }
        public WindowInteropHelper() { }
    }
}
namespace System.Windows.Markup
{
    public interface IStyleConnector
    {
        void @Connect(global::System.Int32 @connectionId, global::System.Object @target);
    }
    public class ParserContext
    {
        public ParserContext() { }
    }
    public class XamlDesignerSerializationManager : global::System.Windows.Markup.ServiceProviders
    {
        public XamlDesignerSerializationManager() { }
    }
    public class XamlReader
    {
        public static global::System.Object @Load(global::System.IO.Stream @stream, global::System.Windows.Markup.ParserContext @parserContext) { return default; }
        public static global::System.Object @Load(global::System.IO.Stream @stream) { return default; }
        public static global::System.Object @Load(global::System.Xaml.XamlReader @reader) { return default; }
        public static global::System.Object @Load(global::System.Xml.XmlReader @reader) { return default; }
        public static global::System.Object @Parse(global::System.String @xamlText, global::System.Windows.Markup.ParserContext @parserContext) { return default; }
        public static global::System.Object @Parse(global::System.String @xamlText) { return default; }
        public XamlReader() { }
    }
    public static class XamlWriter
    {
        public static void @Save(global::System.Object @obj, global::System.IO.Stream @stream) { }
        public static void @Save(global::System.Object @obj, global::System.IO.TextWriter @writer) { }
        public static void @Save(global::System.Object @obj, global::System.Windows.Markup.XamlDesignerSerializationManager @manager) { }
        public static void @Save(global::System.Object @obj, global::System.Xml.XmlWriter @xmlWriter) { }
        public static global::System.String @Save(global::System.Object @obj) { return default; }
    }
}
namespace System.Windows.Shapes
{
    public class Path : global::System.Windows.Shapes.Shape
    {
        public Path() { }
        public global::System.Windows.Media.Geometry @Data { get; set; }
    }
    public class Rectangle : global::System.Windows.Shapes.Shape
    {
        public Rectangle() { }
    }
    public class Shape : global::System.Windows.FrameworkElement
    {
        public Shape() { }
        public global::System.Windows.Media.Brush @Fill { get; set; }
        public global::System.Windows.Media.Brush @Stroke { get; set; }
        public global::System.Windows.Media.DoubleCollection @StrokeDashArray { get { return field ??= new global::System.Windows.Media.DoubleCollection(); } set { field = value; } }
        public static readonly global::System.Windows.DependencyProperty @StrokeProperty = global::System.Windows.DependencyProperty.Register("Stroke", typeof(object), typeof(Shape));
        public global::System.Double @StrokeThickness { get; set; }
        public static readonly global::System.Windows.DependencyProperty @StrokeThicknessProperty = global::System.Windows.DependencyProperty.Register("StrokeThickness", typeof(object), typeof(Shape));
    }
}
namespace System.Windows.Shell
{
    public class JumpItem
    {
        public global::System.String @CustomCategory { get; set; }
        public JumpItem() { }
    }
    public class JumpList
    {
        public void @Apply() { }
        public static global::System.Windows.Shell.JumpList @GetJumpList(global::System.Windows.Application @application) { return default; }
        public global::System.Collections.Generic.List<global::System.Windows.Shell.JumpItem> @JumpItems { get { return field ??= new global::System.Collections.Generic.List<global::System.Windows.Shell.JumpItem>(); } }
        public JumpList() { }
    }
    public class JumpTask : global::System.Windows.Shell.JumpItem
    {
        public JumpTask() { }
        public global::System.String @ApplicationPath { get; set; }
        public global::System.String @Arguments { get; set; }
        public global::System.Int32 @IconResourceIndex { get; set; }
        public global::System.String @IconResourcePath { get; set; }
        public global::System.String @Title { get; set; }
    }
    public class TaskbarItemInfo : global::System.Windows.Freezable
    {
        public TaskbarItemInfo() { }
        public global::System.Windows.Shell.TaskbarItemProgressState @ProgressState { get; set; }
        public global::System.Double @ProgressValue { get; set; }
        protected override global::System.Windows.Freezable CreateInstanceCore() { return default; }
    }
    public enum TaskbarItemProgressState : global::System.Int32
    {
        @None = unchecked((global::System.Int32)(0)),
        @Indeterminate = unchecked((global::System.Int32)(1)),
        @Normal = unchecked((global::System.Int32)(2)),
        @Error = unchecked((global::System.Int32)(3)),
        @Paused = unchecked((global::System.Int32)(4)),
    }
}
