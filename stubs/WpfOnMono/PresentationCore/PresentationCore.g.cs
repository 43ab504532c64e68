// Stand-in for WPF's PresentationCore under Mono, which has no WPF: the types and members that this program's assemblies
// reference, with the signatures of .NET Framework 4.8 and empty bodies; written by tools/WpfOnMono from the built
// assemblies' references. Only the test runs under Mono load it; on Windows the real WPF in the GAC is loaded.
#pragma warning disable
namespace System.IO.Packaging
{
    public static class PackageStore
    {
        public static void @AddPackage(global::System.Uri @uri, global::System.IO.Packaging.Package @package) { }
        public static void @RemovePackage(global::System.Uri @uri) { }
    }
}
namespace System.Windows
{
    public static class Clipboard
    {
        public static global::System.String @GetText() { return default; }
        public static global::System.String @GetText(global::System.Windows.TextDataFormat @format) { return default; }
        public static void @SetImage(global::System.Windows.Media.Imaging.BitmapSource @image) { }
        public static void @SetText(global::System.String @text, global::System.Windows.TextDataFormat @format) { }
        public static void @SetText(global::System.String @text) { }
    }
    public class ContentElement : global::System.Windows.DependencyObject
    {
        public ContentElement() { }
    }
    public static class ContentOperations
    {
        public static global::System.Windows.DependencyObject @GetParent(global::System.Windows.ContentElement @reference) { return default; }
    }
    public static class DataFormats
    {
        public static readonly global::System.String @FileDrop;
        public static readonly global::System.String @Rtf;
        public static readonly global::System.String @Text;
        public static readonly global::System.String @Xaml;
    }
    public partial class DataObject
    {
        public static void @AddCopyingHandler(global::System.Windows.DependencyObject @element, global::System.Windows.DataObjectCopyingEventHandler @handler) { }
        public static void @AddPastingHandler(global::System.Windows.DependencyObject @element, global::System.Windows.DataObjectPastingEventHandler @handler) { }
    }
    public class DataObjectCopyingEventArgs : global::System.Windows.DataObjectEventArgs
    {
        public DataObjectCopyingEventArgs() { }
    }
    public delegate void DataObjectCopyingEventHandler(global::System.Object @sender, global::System.Windows.DataObjectCopyingEventArgs @e);
    public class DataObjectEventArgs : global::System.Windows.RoutedEventArgs
    {
        public void @CancelCommand() { }
        public global::System.Boolean @IsDragDrop { get; }
        public DataObjectEventArgs() { }
    }
    public class DataObjectPastingEventArgs : global::System.Windows.DataObjectEventArgs
    {
        public global::System.Windows.IDataObject @SourceDataObject { get; }
        public DataObjectPastingEventArgs() { }
    }
    public delegate void DataObjectPastingEventHandler(global::System.Object @sender, global::System.Windows.DataObjectPastingEventArgs @e);
    public struct DpiScale
    {
        public global::System.Double @PixelsPerDip { get; set; }
    }
    public static class DragDrop
    {
        public static global::System.Windows.DragDropEffects @DoDragDrop(global::System.Windows.DependencyObject @dragSource, global::System.Object @data, global::System.Windows.DragDropEffects @allowedEffects) { return default; }
    }
    [global::System.Flags]
    public enum DragDropEffects : global::System.Int32
    {
        @None = unchecked((global::System.Int32)(0)),
        @Copy = unchecked((global::System.Int32)(1)),
        @Move = unchecked((global::System.Int32)(2)),
        @Link = unchecked((global::System.Int32)(4)),
        @Scroll = unchecked((global::System.Int32)(-2147483648)),
        @All = unchecked((global::System.Int32)(-2147483645)),
    }
    public partial class DragEventArgs : global::System.Windows.RoutedEventArgs
    {
        public global::System.Windows.DragDropEffects @Effects { get; set; }
        public global::System.Windows.Point @GetPosition(global::System.Windows.IInputElement @relativeTo) { return default; }
        public DragEventArgs() { }
    }
    public delegate void DragEventHandler(global::System.Object @sender, global::System.Windows.DragEventArgs @e);
    public static class EventManager
    {
        public static global::System.Windows.RoutedEvent @RegisterRoutedEvent(global::System.String @name, global::System.Windows.RoutingStrategy @routingStrategy, global::System.Type @handlerType, global::System.Type @ownerType) { return default; }
    }
    public enum FlowDirection : global::System.Int32
    {
        @LeftToRight = unchecked((global::System.Int32)(0)),
        @RightToLeft = unchecked((global::System.Int32)(1)),
    }
    public struct FontStretch
    {
    }
    public struct FontStyle
    {
    }
    public struct FontWeight
    {
    }
    public static class FontWeights
    {
        public static global::System.Windows.FontWeight @Bold { get; }
        public static global::System.Windows.FontWeight @DemiBold { get; }
        public static global::System.Windows.FontWeight @Normal { get; }
    }
    public interface IDataObject
    {
        global::System.Object @GetData(global::System.String @format, global::System.Boolean @autoConvert);
        global::System.Object @GetData(global::System.String @format);
        global::System.Object @GetData(global::System.Type @format);
        global::System.Boolean @GetDataPresent(global::System.String @format, global::System.Boolean @autoConvert);
        global::System.Boolean @GetDataPresent(global::System.String @format);
        global::System.Boolean @GetDataPresent(global::System.Type @format);
        global::System.String[] @GetFormats();
        global::System.String[] @GetFormats(global::System.Boolean @autoConvert);
        void @SetData(global::System.Object @data);
        void @SetData(global::System.String @format, global::System.Object @data, global::System.Boolean @autoConvert);
        void @SetData(global::System.String @format, global::System.Object @data);
        void @SetData(global::System.Type @format, global::System.Object @data);
    }
    public interface IInputElement
    {
        void @AddHandler(global::System.Windows.RoutedEvent @routedEvent, global::System.Delegate @handler);
        global::System.Boolean @CaptureMouse();
        global::System.Boolean @CaptureStylus();
        global::System.Boolean @Focus();
        global::System.Boolean @Focusable { get; set; }
        event global::System.Windows.Input.KeyboardFocusChangedEventHandler @GotKeyboardFocus;
        event global::System.Windows.Input.MouseEventHandler @GotMouseCapture;
        event global::System.Windows.Input.StylusEventHandler @GotStylusCapture;
        global::System.Boolean @IsEnabled { get; }
        global::System.Boolean @IsKeyboardFocused { get; }
        global::System.Boolean @IsKeyboardFocusWithin { get; }
        global::System.Boolean @IsMouseCaptured { get; }
        global::System.Boolean @IsMouseDirectlyOver { get; }
        global::System.Boolean @IsMouseOver { get; }
        global::System.Boolean @IsStylusCaptured { get; }
        global::System.Boolean @IsStylusDirectlyOver { get; }
        global::System.Boolean @IsStylusOver { get; }
        event global::System.Windows.Input.KeyEventHandler @KeyDown;
        event global::System.Windows.Input.KeyEventHandler @KeyUp;
        event global::System.Windows.Input.KeyboardFocusChangedEventHandler @LostKeyboardFocus;
        event global::System.Windows.Input.MouseEventHandler @LostMouseCapture;
        event global::System.Windows.Input.StylusEventHandler @LostStylusCapture;
        event global::System.Windows.Input.MouseEventHandler @MouseEnter;
        event global::System.Windows.Input.MouseEventHandler @MouseLeave;
        event global::System.Windows.Input.MouseButtonEventHandler @MouseLeftButtonDown;
        event global::System.Windows.Input.MouseButtonEventHandler @MouseLeftButtonUp;
        event global::System.Windows.Input.MouseEventHandler @MouseMove;
        event global::System.Windows.Input.MouseButtonEventHandler @MouseRightButtonDown;
        event global::System.Windows.Input.MouseButtonEventHandler @MouseRightButtonUp;
        event global::System.Windows.Input.MouseWheelEventHandler @MouseWheel;
        event global::System.Windows.Input.KeyboardFocusChangedEventHandler @PreviewGotKeyboardFocus;
        event global::System.Windows.Input.KeyEventHandler @PreviewKeyDown;
        event global::System.Windows.Input.KeyEventHandler @PreviewKeyUp;
        event global::System.Windows.Input.KeyboardFocusChangedEventHandler @PreviewLostKeyboardFocus;
        event global::System.Windows.Input.MouseButtonEventHandler @PreviewMouseLeftButtonDown;
        event global::System.Windows.Input.MouseButtonEventHandler @PreviewMouseLeftButtonUp;
        event global::System.Windows.Input.MouseEventHandler @PreviewMouseMove;
        event global::System.Windows.Input.MouseButtonEventHandler @PreviewMouseRightButtonDown;
        event global::System.Windows.Input.MouseButtonEventHandler @PreviewMouseRightButtonUp;
        event global::System.Windows.Input.MouseWheelEventHandler @PreviewMouseWheel;
        event global::System.Windows.Input.StylusButtonEventHandler @PreviewStylusButtonDown;
        event global::System.Windows.Input.StylusButtonEventHandler @PreviewStylusButtonUp;
        event global::System.Windows.Input.StylusDownEventHandler @PreviewStylusDown;
        event global::System.Windows.Input.StylusEventHandler @PreviewStylusInAirMove;
        event global::System.Windows.Input.StylusEventHandler @PreviewStylusInRange;
        event global::System.Windows.Input.StylusEventHandler @PreviewStylusMove;
        event global::System.Windows.Input.StylusEventHandler @PreviewStylusOutOfRange;
        event global::System.Windows.Input.StylusSystemGestureEventHandler @PreviewStylusSystemGesture;
        event global::System.Windows.Input.StylusEventHandler @PreviewStylusUp;
        event global::System.Windows.Input.TextCompositionEventHandler @PreviewTextInput;
        void @RaiseEvent(global::System.Windows.RoutedEventArgs @e);
        void @ReleaseMouseCapture();
        void @ReleaseStylusCapture();
        void @RemoveHandler(global::System.Windows.RoutedEvent @routedEvent, global::System.Delegate @handler);
        event global::System.Windows.Input.StylusButtonEventHandler @StylusButtonDown;
        event global::System.Windows.Input.StylusButtonEventHandler @StylusButtonUp;
        event global::System.Windows.Input.StylusDownEventHandler @StylusDown;
        event global::System.Windows.Input.StylusEventHandler @StylusEnter;
        event global::System.Windows.Input.StylusEventHandler @StylusInAirMove;
        event global::System.Windows.Input.StylusEventHandler @StylusInRange;
        event global::System.Windows.Input.StylusEventHandler @StylusLeave;
        event global::System.Windows.Input.StylusEventHandler @StylusMove;
        event global::System.Windows.Input.StylusEventHandler @StylusOutOfRange;
        event global::System.Windows.Input.StylusSystemGestureEventHandler @StylusSystemGesture;
        event global::System.Windows.Input.StylusEventHandler @StylusUp;
        event global::System.Windows.Input.TextCompositionEventHandler @TextInput;
    }
    public class RoutedEvent
    {
        public RoutedEvent() { }
    }
    public class RoutedEventArgs : global::System.EventArgs
    {
        public RoutedEventArgs() { }
        public RoutedEventArgs(global::System.Windows.RoutedEvent @routedEvent, global::System.Object @source) { }
        public RoutedEventArgs(global::System.Windows.RoutedEvent @routedEvent) { }
        public global::System.Boolean @Handled { get; set; }
        public global::System.Object @OriginalSource { get; }
        public global::System.Object @Source { get; set; }
    }
    public delegate void RoutedEventHandler(global::System.Object @sender, global::System.Windows.RoutedEventArgs @e);
    public enum RoutingStrategy : global::System.Int32
    {
        @Tunnel = unchecked((global::System.Int32)(0)),
        @Bubble = unchecked((global::System.Int32)(1)),
        @Direct = unchecked((global::System.Int32)(2)),
    }
    public enum SizeToContent : global::System.Int32
    {
        @Manual = unchecked((global::System.Int32)(0)),
        @Width = unchecked((global::System.Int32)(1)),
        @Height = unchecked((global::System.Int32)(2)),
        @WidthAndHeight = unchecked((global::System.Int32)(3)),
    }
    public enum TextAlignment : global::System.Int32
    {
        @Left = unchecked((global::System.Int32)(0)),
        @Right = unchecked((global::System.Int32)(1)),
        @Center = unchecked((global::System.Int32)(2)),
        @Justify = unchecked((global::System.Int32)(3)),
    }
    public enum TextDataFormat : global::System.Int32
    {
        @Text = unchecked((global::System.Int32)(0)),
        @UnicodeText = unchecked((global::System.Int32)(1)),
        @Rtf = unchecked((global::System.Int32)(2)),
        @Html = unchecked((global::System.Int32)(3)),
        @CommaSeparatedValue = unchecked((global::System.Int32)(4)),
        @Xaml = unchecked((global::System.Int32)(5)),
    }
    public enum TextWrapping : global::System.Int32
    {
        @WrapWithOverflow = unchecked((global::System.Int32)(0)),
        @NoWrap = unchecked((global::System.Int32)(1)),
        @Wrap = unchecked((global::System.Int32)(2)),
    }
    public class UIElement : global::System.Windows.Media.Visual
    {
        public void @AddHandler(global::System.Windows.RoutedEvent @routedEvent, global::System.Delegate @handler, global::System.Boolean @handledEventsToo) { }
        public void @AddHandler(global::System.Windows.RoutedEvent @routedEvent, global::System.Delegate @handler) { }
        public void @Arrange(global::System.Windows.Rect @finalRect) { }
        public global::System.Boolean @CaptureMouse() { return default; }
        public global::System.Boolean @ClipToBounds { get; set; }
        public global::System.Windows.Input.CommandBindingCollection @CommandBindings { get { return field ??= new global::System.Windows.Input.CommandBindingCollection(); } }
        public global::System.Windows.Size @DesiredSize { get; }
        public event global::System.Windows.DragEventHandler @DragEnter;
        public static readonly global::System.Windows.RoutedEvent @DragEnterEvent;
        public event global::System.Windows.DragEventHandler @DragLeave;
        public static readonly global::System.Windows.RoutedEvent @DragLeaveEvent;
        public event global::System.Windows.DragEventHandler @DragOver;
        public static readonly global::System.Windows.RoutedEvent @DragOverEvent;
        public static readonly global::System.Windows.RoutedEvent @DropEvent;
        public global::System.Boolean @Focus() { return default; }
        public event global::System.Windows.RoutedEventHandler @GotFocus;
        public event global::System.Windows.Input.KeyboardFocusChangedEventHandler @GotKeyboardFocus;
        public void @InvalidateArrange() { }
        public void @InvalidateMeasure() { }
        public void @InvalidateVisual() { }
        public global::System.Boolean @IsEnabled { get; set; }
        public static readonly global::System.Windows.DependencyProperty @IsEnabledProperty = global::System.Windows.DependencyProperty.Register("IsEnabled", typeof(object), typeof(UIElement));
        public global::System.Boolean @IsFocused { get; }
        public global::System.Boolean @IsHitTestVisible { get; set; }
        public global::System.Boolean @IsKeyboardFocusWithin { get; }
        public global::System.Boolean @IsMeasureValid { get; }
        public global::System.Boolean @IsMouseCaptured { get; }
        public event global::System.Windows.DependencyPropertyChangedEventHandler @IsMouseDirectlyOverChanged;
        public global::System.Boolean @IsMouseOver { get; }
        public global::System.Boolean @IsVisible { get; }
        public event global::System.Windows.DependencyPropertyChangedEventHandler @IsVisibleChanged;
        public event global::System.Windows.Input.KeyEventHandler @KeyDown;
        public static readonly global::System.Windows.RoutedEvent @KeyDownEvent;
        public event global::System.Windows.RoutedEventHandler @LostFocus;
        public void @Measure(global::System.Windows.Size @availableSize) { }
        public event global::System.Windows.Input.MouseButtonEventHandler @MouseDown;
        public event global::System.Windows.Input.MouseEventHandler @MouseEnter;
        public event global::System.Windows.Input.MouseEventHandler @MouseLeave;
        public event global::System.Windows.Input.MouseButtonEventHandler @MouseLeftButtonDown;
        public event global::System.Windows.Input.MouseButtonEventHandler @MouseLeftButtonUp;
        public event global::System.Windows.Input.MouseEventHandler @MouseMove;
        public static readonly global::System.Windows.RoutedEvent @MouseMoveEvent;
        public event global::System.Windows.Input.MouseButtonEventHandler @MouseRightButtonDown;
        public static readonly global::System.Windows.RoutedEvent @MouseUpEvent;
        public event global::System.Windows.Input.MouseWheelEventHandler @MouseWheel;
        public virtual global::System.Boolean @MoveFocus(global::System.Windows.Input.TraversalRequest @request) { return default; }
        protected virtual void @OnLostFocus(global::System.Windows.RoutedEventArgs @e) { }
        protected virtual void @OnMouseDown(global::System.Windows.Input.MouseButtonEventArgs @e) { }
        protected virtual void @OnMouseEnter(global::System.Windows.Input.MouseEventArgs @e) { }
        protected virtual void @OnMouseLeave(global::System.Windows.Input.MouseEventArgs @e) { }
        protected virtual void @OnMouseLeftButtonDown(global::System.Windows.Input.MouseButtonEventArgs @e) { }
        protected virtual void @OnMouseLeftButtonUp(global::System.Windows.Input.MouseButtonEventArgs @e) { }
        protected virtual void @OnMouseMove(global::System.Windows.Input.MouseEventArgs @e) { }
        protected virtual void @OnMouseUp(global::System.Windows.Input.MouseButtonEventArgs @e) { }
        protected virtual void @OnPreviewMouseDown(global::System.Windows.Input.MouseButtonEventArgs @e) { }
        protected virtual void @OnPreviewMouseUp(global::System.Windows.Input.MouseButtonEventArgs @e) { }
        public static readonly global::System.Windows.RoutedEvent @PreviewGotKeyboardFocusEvent;
        public static readonly global::System.Windows.RoutedEvent @PreviewKeyDownEvent;
        public event global::System.Windows.Input.MouseButtonEventHandler @PreviewMouseDown;
        public event global::System.Windows.Input.MouseButtonEventHandler @PreviewMouseLeftButtonDown;
        public static readonly global::System.Windows.RoutedEvent @PreviewMouseLeftButtonDownEvent;
        public event global::System.Windows.Input.MouseButtonEventHandler @PreviewMouseRightButtonUp;
        public event global::System.Windows.Input.MouseWheelEventHandler @PreviewMouseWheel;
        public void @RaiseEvent(global::System.Windows.RoutedEventArgs @e) { }
        public void @ReleaseMouseCapture() { }
        public void @RemoveHandler(global::System.Windows.RoutedEvent @routedEvent, global::System.Delegate @handler) { }
        public global::System.Windows.Size @RenderSize { get; set; }
        public global::System.Windows.Media.Transform @RenderTransform { get; set; }
        public global::System.Windows.Point @RenderTransformOrigin { get; set; }
        public void @UpdateLayout() { }
        public global::System.Windows.Visibility @Visibility { get; set; }
        public static readonly global::System.Windows.DependencyProperty @VisibilityProperty = global::System.Windows.DependencyProperty.Register("Visibility", typeof(object), typeof(UIElement));
        public UIElement() { }
    }
    public enum Visibility : global::System.Byte
    {
        @Visible = unchecked((global::System.Byte)(0)),
        @Hidden = unchecked((global::System.Byte)(1)),
        @Collapsed = unchecked((global::System.Byte)(2)),
    }
}
namespace System.Windows.Documents
{
    public class ContentPosition
    {
        public ContentPosition() { }
    }
    public partial class DocumentPage
    {
    }
    public class DocumentPaginator
    {
        public DocumentPaginator() { }
        public virtual void @ComputePageCount() { }
        public virtual global::System.Windows.Documents.DocumentPage @GetPage(global::System.Int32 @pageNumber) { return default; }
        public virtual global::System.Boolean @IsPageCountValid { get; }
        public virtual global::System.Int32 @PageCount { get; }
        public virtual global::System.Windows.Size @PageSize { get; set; }
        public virtual global::System.Windows.Documents.IDocumentPaginatorSource @Source { get; }
    }
    public interface IDocumentPaginatorSource
    {
        global::System.Windows.Documents.DocumentPaginator @DocumentPaginator { get; }
    }
}
namespace System.Windows.Input
{
    public static class ApplicationCommands
    {
        public static global::System.Windows.Input.RoutedUICommand @Close { get; }
        public static global::System.Windows.Input.RoutedUICommand @Copy { get; }
        public static global::System.Windows.Input.RoutedUICommand @Delete { get; }
        public static global::System.Windows.Input.RoutedUICommand @Help { get; }
        public static global::System.Windows.Input.RoutedUICommand @Open { get; }
        public static global::System.Windows.Input.RoutedUICommand @Print { get; }
        public static global::System.Windows.Input.RoutedUICommand @PrintPreview { get; }
        public static global::System.Windows.Input.RoutedUICommand @Save { get; }
        public static global::System.Windows.Input.RoutedUICommand @SaveAs { get; }
    }
    public class CanExecuteRoutedEventArgs : global::System.Windows.RoutedEventArgs
    {
        public global::System.Boolean @CanExecute { get; set; }
        public global::System.Object @Parameter { get; }
        public CanExecuteRoutedEventArgs() { }
    }
    public delegate void CanExecuteRoutedEventHandler(global::System.Object @sender, global::System.Windows.Input.CanExecuteRoutedEventArgs @e);
    public class CommandBinding
    {
        public CommandBinding() { }
        public CommandBinding(global::System.Windows.Input.ICommand @command, global::System.Windows.Input.ExecutedRoutedEventHandler @executed, global::System.Windows.Input.CanExecuteRoutedEventHandler @canExecute) { }
        public CommandBinding(global::System.Windows.Input.ICommand @command, global::System.Windows.Input.ExecutedRoutedEventHandler @executed) { }
        public CommandBinding(global::System.Windows.Input.ICommand @command) { }
        public event global::System.Windows.Input.CanExecuteRoutedEventHandler @CanExecute;
        public event global::System.Windows.Input.ExecutedRoutedEventHandler @Executed;
    }
    public class CommandBindingCollection
    {
        public global::System.Int32 @Add(global::System.Windows.Input.CommandBinding @commandBinding) { return default; }
        public void @AddRange(global::System.Collections.ICollection @collection) { }
        public CommandBindingCollection() { }
    }
    public class CommandManager
    {
        public static void @InvalidateRequerySuggested() { }
        public static event global::System.EventHandler @RequerySuggested;
        public CommandManager() { }
    }
    public class Cursor
    {
        public Cursor() { }
    }
    public static class Cursors
    {
        public static global::System.Windows.Input.Cursor @Arrow { get; }
        public static global::System.Windows.Input.Cursor @Cross { get; }
        public static global::System.Windows.Input.Cursor @Hand { get; }
        public static global::System.Windows.Input.Cursor @IBeam { get; }
        public static global::System.Windows.Input.Cursor @SizeWE { get; }
        public static global::System.Windows.Input.Cursor @Wait { get; }
    }
    public class ExecutedRoutedEventArgs : global::System.Windows.RoutedEventArgs
    {
        public global::System.Object @Parameter { get; }
        public ExecutedRoutedEventArgs() { }
    }
    public delegate void ExecutedRoutedEventHandler(global::System.Object @sender, global::System.Windows.Input.ExecutedRoutedEventArgs @e);
    public class InputDevice : global::System.Windows.Threading.DispatcherObject
    {
        public InputDevice() { }
    }
    public class InputEventArgs : global::System.Windows.RoutedEventArgs
    {
        public InputEventArgs() { }
    }
    public class InputGesture
    {
        public InputGesture() { }
    }
    public class InputGestureCollection
    {
        public global::System.Int32 @Add(global::System.Windows.Input.InputGesture @inputGesture) { return default; }
        public InputGestureCollection() { }
    }
    public partial class InputManager : global::System.Windows.Threading.DispatcherObject
    {
        public event global::System.Windows.Input.PreProcessInputEventHandler @PreProcessInput;
        public InputManager() { }
    }
    public static class Keyboard
    {
        public static global::System.Windows.Input.ModifierKeys @Modifiers { get; }
    }
    public class KeyboardDevice : global::System.Windows.Input.InputDevice
    {
        public global::System.Windows.Input.ModifierKeys @Modifiers { get; }
        public KeyboardDevice() { }
    }
    public class KeyboardEventArgs : global::System.Windows.Input.InputEventArgs
    {
        public global::System.Windows.Input.KeyboardDevice @KeyboardDevice { get { return field ??= new global::System.Windows.Input.KeyboardDevice(); } }
        public KeyboardEventArgs() { }
    }
    public class KeyboardFocusChangedEventArgs : global::System.Windows.Input.KeyboardEventArgs
    {
        public KeyboardFocusChangedEventArgs() { }
    }
    public delegate void KeyboardFocusChangedEventHandler(global::System.Object @sender, global::System.Windows.Input.KeyboardFocusChangedEventArgs @e);
    public class KeyEventArgs : global::System.Windows.Input.KeyboardEventArgs
    {
        public global::System.Boolean @IsRepeat { get; }
        public global::System.Windows.Input.Key @Key { get; }
        public global::System.Windows.Input.Key @SystemKey { get; }
        public KeyEventArgs() { }
    }
    public delegate void KeyEventHandler(global::System.Object @sender, global::System.Windows.Input.KeyEventArgs @e);
    public class KeyGesture : global::System.Windows.Input.InputGesture
    {
        public KeyGesture(global::System.Windows.Input.Key @key, global::System.Windows.Input.ModifierKeys @modifiers, global::System.String @displayString) { }
        public KeyGesture(global::System.Windows.Input.Key @key, global::System.Windows.Input.ModifierKeys @modifiers) { }
        public KeyGesture(global::System.Windows.Input.Key @key) { }
        public global::System.Windows.Input.ModifierKeys @Modifiers { get; }
        public KeyGesture() { }
    }
    public static class Mouse
    {
        public static global::System.Windows.Point @GetPosition(global::System.Windows.IInputElement @relativeTo) { return default; }
        public static global::System.Windows.Input.MouseButtonState @LeftButton { get; }
        public static global::System.Windows.Input.Cursor @OverrideCursor { get; set; }
    }
    public enum MouseButton : global::System.Int32
    {
        @Left = unchecked((global::System.Int32)(0)),
        @Middle = unchecked((global::System.Int32)(1)),
        @Right = unchecked((global::System.Int32)(2)),
        @XButton1 = unchecked((global::System.Int32)(3)),
        @XButton2 = unchecked((global::System.Int32)(4)),
    }
    public class MouseButtonEventArgs : global::System.Windows.Input.MouseEventArgs
    {
        public global::System.Windows.Input.MouseButton @ChangedButton { get; }
        public global::System.Int32 @ClickCount { get; }
        public MouseButtonEventArgs() { }
    }
    public delegate void MouseButtonEventHandler(global::System.Object @sender, global::System.Windows.Input.MouseButtonEventArgs @e);
    public enum MouseButtonState : global::System.Int32
    {
        @Released = unchecked((global::System.Int32)(0)),
        @Pressed = unchecked((global::System.Int32)(1)),
    }
    public class MouseEventArgs : global::System.Windows.Input.InputEventArgs
    {
        public global::System.Windows.Point @GetPosition(global::System.Windows.IInputElement @relativeTo) { return default; }
        public global::System.Windows.Input.MouseButtonState @LeftButton { get; }
        public MouseEventArgs() { }
    }
    public delegate void MouseEventHandler(global::System.Object @sender, global::System.Windows.Input.MouseEventArgs @e);
    public class MouseWheelEventArgs : global::System.Windows.Input.MouseEventArgs
    {
        public global::System.Int32 @Delta { get; }
        public MouseWheelEventArgs() { }
    }
    public delegate void MouseWheelEventHandler(global::System.Object @sender, global::System.Windows.Input.MouseWheelEventArgs @e);
    public class NotifyInputEventArgs : global::System.EventArgs
    {
        public NotifyInputEventArgs() { }
    }
    public class PreProcessInputEventArgs : global::System.Windows.Input.ProcessInputEventArgs
    {
        public PreProcessInputEventArgs() { }
    }
    public delegate void PreProcessInputEventHandler(global::System.Object @sender, global::System.Windows.Input.PreProcessInputEventArgs @e);
    public class ProcessInputEventArgs : global::System.Windows.Input.NotifyInputEventArgs
    {
        public ProcessInputEventArgs() { }
    }
    public class RoutedCommand
    {
        public RoutedCommand() { }
        public RoutedCommand(global::System.String @name, global::System.Type @ownerType, global::System.Windows.Input.InputGestureCollection @inputGestures) { }
        public RoutedCommand(global::System.String @name, global::System.Type @ownerType) { }
        public global::System.Boolean @CanExecute(global::System.Object @parameter, global::System.Windows.IInputElement @target) { return default; }
        public void @Execute(global::System.Object @parameter, global::System.Windows.IInputElement @target) { }
        public global::System.Windows.Input.InputGestureCollection @InputGestures { get { return field ??= new global::System.Windows.Input.InputGestureCollection(); } }
    }
    public class RoutedUICommand : global::System.Windows.Input.RoutedCommand
    {
        public RoutedUICommand() { }
        public RoutedUICommand(global::System.String @text, global::System.String @name, global::System.Type @ownerType, global::System.Windows.Input.InputGestureCollection @inputGestures) { }
        public RoutedUICommand(global::System.String @text, global::System.String @name, global::System.Type @ownerType) { }
        public global::System.String @Text { get; set; }
    }
    public class StylusButtonEventArgs : global::System.Windows.Input.StylusEventArgs
    {
        public StylusButtonEventArgs() { }
    }
    public delegate void StylusButtonEventHandler(global::System.Object @sender, global::System.Windows.Input.StylusButtonEventArgs @e);
    public class StylusDownEventArgs : global::System.Windows.Input.StylusEventArgs
    {
        public StylusDownEventArgs() { }
    }
    public delegate void StylusDownEventHandler(global::System.Object @sender, global::System.Windows.Input.StylusDownEventArgs @e);
    public class StylusEventArgs : global::System.Windows.Input.InputEventArgs
    {
        public StylusEventArgs() { }
    }
    public delegate void StylusEventHandler(global::System.Object @sender, global::System.Windows.Input.StylusEventArgs @e);
    public class StylusSystemGestureEventArgs : global::System.Windows.Input.StylusEventArgs
    {
        public StylusSystemGestureEventArgs() { }
    }
    public delegate void StylusSystemGestureEventHandler(global::System.Object @sender, global::System.Windows.Input.StylusSystemGestureEventArgs @e);
    public class TextCompositionEventArgs : global::System.Windows.Input.InputEventArgs
    {
        public TextCompositionEventArgs() { }
    }
    public delegate void TextCompositionEventHandler(global::System.Object @sender, global::System.Windows.Input.TextCompositionEventArgs @e);
}
namespace System.Windows.Interop
{
    public static class Imaging
    {
        public static global::System.Windows.Media.Imaging.BitmapSource @CreateBitmapSourceFromHBitmap(global::System.IntPtr @bitmap, global::System.IntPtr @palette, global::System.Windows.Int32Rect @sourceRect, global::System.Windows.Media.Imaging.BitmapSizeOptions @sizeOptions) { return default; }
        public static global::System.Windows.Media.Imaging.BitmapSource @CreateBitmapSourceFromHIcon(global::System.IntPtr @icon, global::System.Windows.Int32Rect @sourceRect, global::System.Windows.Media.Imaging.BitmapSizeOptions @sizeOptions) { return default; }
    }
}
namespace System.Windows.Markup
{
    public interface IAddChild
    {
        void @AddChild(global::System.Object @value);
        void @AddText(global::System.String @text);
    }
    public class XmlLanguage
    {
        public static global::System.Windows.Markup.XmlLanguage @GetLanguage(global::System.String @ietfLanguageTag) { return default; }
        public XmlLanguage() { }
    }
}
namespace System.Windows.Media
{
    public class Brush : global::System.Windows.Media.Animation.Animatable
    {
        public global::System.Double @Opacity { get; set; }
        public Brush() { }
    }
    public class ColorContext
    {
        public ColorContext() { }
    }
    public class DashStyle : global::System.Windows.Media.Animation.Animatable
    {
        public DashStyle() { }
    }
    public static class DashStyles
    {
        public static global::System.Windows.Media.DashStyle @Dot { get; }
    }
    public class DoubleCollection : global::System.Windows.Freezable
    {
        public DoubleCollection() { }
        public DoubleCollection(global::System.Int32 @capacity) { }
        public DoubleCollection(global::System.Collections.Generic.IEnumerable<global::System.Double> @collection) { }
        public void @Add(global::System.Double @value) { }
        protected override global::System.Windows.Freezable CreateInstanceCore() { return default; }
    }
    public class DrawingContext : global::System.Windows.Threading.DispatcherObject
    {
        public virtual void @DrawGeometry(global::System.Windows.Media.Brush @brush, global::System.Windows.Media.Pen @pen, global::System.Windows.Media.Geometry @geometry) { }
        public virtual void @DrawLine(global::System.Windows.Media.Pen @pen, global::System.Windows.Point @point0, global::System.Windows.Media.Animation.AnimationClock @point0Animations, global::System.Windows.Point @point1, global::System.Windows.Media.Animation.AnimationClock @point1Animations) { }
        public virtual void @DrawLine(global::System.Windows.Media.Pen @pen, global::System.Windows.Point @point0, global::System.Windows.Point @point1) { }
        public virtual void @DrawRectangle(global::System.Windows.Media.Brush @brush, global::System.Windows.Media.Pen @pen, global::System.Windows.Rect @rectangle, global::System.Windows.Media.Animation.AnimationClock @rectangleAnimations) { }
        public virtual void @DrawRectangle(global::System.Windows.Media.Brush @brush, global::System.Windows.Media.Pen @pen, global::System.Windows.Rect @rectangle) { }
        public void @DrawText(global::System.Windows.Media.FormattedText @formattedText, global::System.Windows.Point @origin) { }
        public DrawingContext() { }
    }
    public class FontFamily
    {
        public FontFamily() { }
        public FontFamily(global::System.String @familyName) { }
        public FontFamily(global::System.Uri @baseUri, global::System.String @familyName) { }
        public global::System.String @Source { get; }
    }
    public class FormattedText
    {
        public FormattedText(global::System.String @textToFormat, global::System.Globalization.CultureInfo @culture, global::System.Windows.FlowDirection @flowDirection, global::System.Windows.Media.Typeface @typeface, global::System.Double @emSize, global::System.Windows.Media.Brush @foreground, global::System.Double @pixelsPerDip) { }
        public FormattedText(global::System.String @textToFormat, global::System.Globalization.CultureInfo @culture, global::System.Windows.FlowDirection @flowDirection, global::System.Windows.Media.Typeface @typeface, global::System.Double @emSize, global::System.Windows.Media.Brush @foreground, global::System.Windows.Media.NumberSubstitution @numberSubstitution, global::System.Double @pixelsPerDip) { }
        public FormattedText(global::System.String @textToFormat, global::System.Globalization.CultureInfo @culture, global::System.Windows.FlowDirection @flowDirection, global::System.Windows.Media.Typeface @typeface, global::System.Double @emSize, global::System.Windows.Media.Brush @foreground, global::System.Windows.Media.NumberSubstitution @numberSubstitution, global::System.Windows.Media.TextFormattingMode @textFormattingMode, global::System.Double @pixelsPerDip) { }
        public FormattedText(global::System.String @textToFormat, global::System.Globalization.CultureInfo @culture, global::System.Windows.FlowDirection @flowDirection, global::System.Windows.Media.Typeface @typeface, global::System.Double @emSize, global::System.Windows.Media.Brush @foreground, global::System.Windows.Media.NumberSubstitution @numberSubstitution, global::System.Windows.Media.TextFormattingMode @textFormattingMode) { }
        public FormattedText(global::System.String @textToFormat, global::System.Globalization.CultureInfo @culture, global::System.Windows.FlowDirection @flowDirection, global::System.Windows.Media.Typeface @typeface, global::System.Double @emSize, global::System.Windows.Media.Brush @foreground, global::System.Windows.Media.NumberSubstitution @numberSubstitution) { }
        public FormattedText(global::System.String @textToFormat, global::System.Globalization.CultureInfo @culture, global::System.Windows.FlowDirection @flowDirection, global::System.Windows.Media.Typeface @typeface, global::System.Double @emSize, global::System.Windows.Media.Brush @foreground) { }
        public global::System.Double @Height { get; }
        public global::System.Double @Width { get; }
        public FormattedText() { }
    }
    public class GeneralTransform : global::System.Windows.Media.Animation.Animatable
    {
        public GeneralTransform() { }
    }
    public class Geometry : global::System.Windows.Media.Animation.Animatable
    {
        public static global::System.Windows.Media.Geometry @Empty { get; }
        public Geometry() { }
    }
    public class GeometryCollection : global::System.Windows.Media.Animation.Animatable
    {
        public void @Add(global::System.Windows.Media.Geometry @value) { }
        public GeometryCollection() { }
    }
    public class GeometryGroup : global::System.Windows.Media.Geometry
    {
        public GeometryGroup() { }
        public global::System.Windows.Media.GeometryCollection @Children { get { return field ??= new global::System.Windows.Media.GeometryCollection(); } set { field = value; } }
    }
    public class GlyphTypeface
    {
        public global::System.Collections.Generic.IDictionary<global::System.UInt16, global::System.Double> @AdvanceWidths { get; }
        public global::System.Collections.Generic.IDictionary<global::System.Int32, global::System.UInt16> @CharacterToGlyphMap { get; }
        public GlyphTypeface() { }
    }
    public class GradientBrush : global::System.Windows.Media.Brush
    {
        public global::System.Windows.Media.GradientStopCollection @GradientStops { get { return field ??= new global::System.Windows.Media.GradientStopCollection(); } set { field = value; } }
        public GradientBrush() { }
    }
    public class GradientStop : global::System.Windows.Media.Animation.Animatable
    {
        public GradientStop() { }
        public GradientStop(global::System.Windows.Media.Color @color, global::System.Double @offset) { }
    }
    public class GradientStopCollection : global::System.Windows.Media.Animation.Animatable
    {
        public void @Add(global::System.Windows.Media.GradientStop @value) { }
        public GradientStopCollection() { }
    }
    public enum HitTestFilterBehavior : global::System.Int32
    {
        @ContinueSkipChildren = unchecked((global::System.Int32)(2)),
        @ContinueSkipSelfAndChildren = unchecked((global::System.Int32)(0)),
        @ContinueSkipSelf = unchecked((global::System.Int32)(4)),
        @Continue = unchecked((global::System.Int32)(6)),
        @Stop = unchecked((global::System.Int32)(8)),
    }
    public delegate global::System.Windows.Media.HitTestFilterBehavior HitTestFilterCallback(global::System.Windows.DependencyObject @potentialHitTestTarget);
    public class HitTestParameters
    {
        public HitTestParameters() { }
    }
    public class HitTestResult
    {
        public global::System.Windows.DependencyObject @VisualHit { get; }
        public HitTestResult() { }
    }
    public enum HitTestResultBehavior : global::System.Int32
    {
        @Stop = unchecked((global::System.Int32)(0)),
        @Continue = unchecked((global::System.Int32)(1)),
    }
    public delegate global::System.Windows.Media.HitTestResultBehavior HitTestResultCallback(global::System.Windows.Media.HitTestResult @result);
    public class ImageMetadata : global::System.Windows.Freezable
    {
        public ImageMetadata() { }
        protected override global::System.Windows.Freezable CreateInstanceCore() { return default; }
    }
    public class ImageSource : global::System.Windows.Media.Animation.Animatable
    {
        public virtual global::System.Double @Height { get; }
        public virtual global::System.Double @Width { get; }
        public ImageSource() { }
    }
    public class ImageSourceConverter : global::System.ComponentModel.TypeConverter
    {
        public ImageSourceConverter() { }
    }
    public class LinearGradientBrush : global::System.Windows.Media.GradientBrush
    {
        public LinearGradientBrush() { }
        public LinearGradientBrush(global::System.Windows.Media.Color @startColor, global::System.Windows.Media.Color @endColor, global::System.Double @angle) { }
        public LinearGradientBrush(global::System.Windows.Media.Color @startColor, global::System.Windows.Media.Color @endColor, global::System.Windows.Point @startPoint, global::System.Windows.Point @endPoint) { }
        public LinearGradientBrush(global::System.Windows.Media.GradientStopCollection @gradientStopCollection, global::System.Double @angle) { }
        public LinearGradientBrush(global::System.Windows.Media.GradientStopCollection @gradientStopCollection, global::System.Windows.Point @startPoint, global::System.Windows.Point @endPoint) { }
        public LinearGradientBrush(global::System.Windows.Media.GradientStopCollection @gradientStopCollection) { }
        public global::System.Windows.Media.LinearGradientBrush @Clone() { return default; }
        public global::System.Windows.Point @EndPoint { get; set; }
        public global::System.Windows.Point @StartPoint { get; set; }
    }
    public class LineGeometry : global::System.Windows.Media.Geometry
    {
        public LineGeometry() { }
        public LineGeometry(global::System.Windows.Point @startPoint, global::System.Windows.Point @endPoint, global::System.Windows.Media.Transform @transform) { }
        public LineGeometry(global::System.Windows.Point @startPoint, global::System.Windows.Point @endPoint) { }
    }
    public class NumberSubstitution
    {
        public NumberSubstitution() { }
    }
    public class Pen : global::System.Windows.Media.Animation.Animatable
    {
        public Pen() { }
        public Pen(global::System.Windows.Media.Brush @brush, global::System.Double @thickness) { }
        public global::System.Windows.Media.DashStyle @DashStyle { get; set; }
    }
    public struct PixelFormat
    {
    }
    public static class PixelFormats
    {
        public static global::System.Windows.Media.PixelFormat @Pbgra32 { get; }
    }
    public class PointHitTestParameters : global::System.Windows.Media.HitTestParameters
    {
        public global::System.Windows.Point @HitPoint { get; }
        public PointHitTestParameters() { }
    }
    public class PointHitTestResult : global::System.Windows.Media.HitTestResult
    {
        public PointHitTestResult(global::System.Windows.Media.Visual @visualHit, global::System.Windows.Point @pointHit) { }
        public PointHitTestResult() { }
    }
    public class RotateTransform : global::System.Windows.Media.Transform
    {
        public RotateTransform() { }
        public RotateTransform(global::System.Double @angle, global::System.Double @centerX, global::System.Double @centerY) { }
        public RotateTransform(global::System.Double @angle) { }
    }
    public class StreamGeometry : global::System.Windows.Media.Geometry
    {
        public StreamGeometry() { }
        public global::System.Windows.Media.StreamGeometryContext @Open() { return default; }
    }
    public class StreamGeometryContext : global::System.Windows.Threading.DispatcherObject
    {
        public virtual void @BeginFigure(global::System.Windows.Point @startPoint, global::System.Boolean @isFilled, global::System.Boolean @isClosed) { }
        public virtual void @LineTo(global::System.Windows.Point @point, global::System.Boolean @isStroked, global::System.Boolean @isSmoothJoin) { }
        public StreamGeometryContext() { }
    }
    public enum Stretch : global::System.Int32
    {
        @None = unchecked((global::System.Int32)(0)),
        @Fill = unchecked((global::System.Int32)(1)),
        @Uniform = unchecked((global::System.Int32)(2)),
        @UniformToFill = unchecked((global::System.Int32)(3)),
    }
    public enum TextFormattingMode : global::System.Int32
    {
        @Ideal = unchecked((global::System.Int32)(0)),
        @Display = unchecked((global::System.Int32)(1)),
    }
    public class Transform : global::System.Windows.Media.GeneralTransform
    {
        public Transform() { }
    }
    public class TranslateTransform : global::System.Windows.Media.Transform
    {
        public TranslateTransform() { }
        public TranslateTransform(global::System.Double @offsetX, global::System.Double @offsetY) { }
    }
    public class Typeface
    {
        public Typeface(global::System.String @typefaceName) { }
        public Typeface(global::System.Windows.Media.FontFamily @fontFamily, global::System.Windows.FontStyle @style, global::System.Windows.FontWeight @weight, global::System.Windows.FontStretch @stretch, global::System.Windows.Media.FontFamily @fallbackFontFamily) { }
        public Typeface(global::System.Windows.Media.FontFamily @fontFamily, global::System.Windows.FontStyle @style, global::System.Windows.FontWeight @weight, global::System.Windows.FontStretch @stretch) { }
        public global::System.Windows.Media.FontFamily @FontFamily { get { return field ??= new global::System.Windows.Media.FontFamily(); } }
        public global::System.Windows.FontStretch @Stretch { get; }
        public global::System.Windows.FontStyle @Style { get; }
        public global::System.Boolean @TryGetGlyphTypeface(out global::System.Windows.Media.GlyphTypeface @glyphTypeface) { @glyphTypeface = default; return default; }
        public Typeface() { }
    }
    public class Visual : global::System.Windows.DependencyObject
    {
        protected void @AddVisualChild(global::System.Windows.Media.Visual @child) { }
        protected void @RemoveVisualChild(global::System.Windows.Media.Visual @child) { }
        public Visual() { }
    }
    public static class VisualTreeHelper
    {
        public static global::System.Windows.DependencyObject @GetChild(global::System.Windows.DependencyObject @reference, global::System.Int32 @childIndex) { return default; }
        public static global::System.Int32 @GetChildrenCount(global::System.Windows.DependencyObject @reference) { return default; }
        public static global::System.Windows.DpiScale @GetDpi(global::System.Windows.Media.Visual @visual) { return default; }
        public static global::System.Windows.DependencyObject @GetParent(global::System.Windows.DependencyObject @reference) { return default; }
        public static void @HitTest(global::System.Windows.Media.Media3D.Visual3D @reference, global::System.Windows.Media.HitTestFilterCallback @filterCallback, global::System.Windows.Media.HitTestResultCallback @resultCallback, global::System.Windows.Media.Media3D.HitTestParameters3D @hitTestParameters) { }
        public static void @HitTest(global::System.Windows.Media.Visual @reference, global::System.Windows.Media.HitTestFilterCallback @filterCallback, global::System.Windows.Media.HitTestResultCallback @resultCallback, global::System.Windows.Media.HitTestParameters @hitTestParameters) { }
        public static global::System.Windows.Media.HitTestResult @HitTest(global::System.Windows.Media.Visual @reference, global::System.Windows.Point @point) { return default; }
    }
}
namespace System.Windows.Media.Animation
{
    public class Animatable : global::System.Windows.Freezable
    {
        public Animatable() { }
        protected override global::System.Windows.Freezable CreateInstanceCore() { return default; }
    }
    public class AnimationClock : global::System.Windows.Media.Animation.Clock
    {
        public AnimationClock() { }
    }
    public class Clock : global::System.Windows.Threading.DispatcherObject
    {
        public Clock() { }
    }
}
namespace System.Windows.Media.Imaging
{
    public enum BitmapCacheOption : global::System.Int32
    {
        @Default = unchecked((global::System.Int32)(0)),
        @OnDemand = unchecked((global::System.Int32)(0)),
        @OnLoad = unchecked((global::System.Int32)(1)),
        @None = unchecked((global::System.Int32)(2)),
    }
    [global::System.Flags]
    public enum BitmapCreateOptions : global::System.Int32
    {
        @None = unchecked((global::System.Int32)(0)),
        @PreservePixelFormat = unchecked((global::System.Int32)(1)),
        @DelayCreation = unchecked((global::System.Int32)(2)),
        @IgnoreColorProfile = unchecked((global::System.Int32)(4)),
        @IgnoreImageCache = unchecked((global::System.Int32)(8)),
    }
    public class BitmapDecoder : global::System.Windows.Threading.DispatcherObject
    {
        public static global::System.Windows.Media.Imaging.BitmapDecoder @Create(global::System.IO.Stream @bitmapStream, global::System.Windows.Media.Imaging.BitmapCreateOptions @createOptions, global::System.Windows.Media.Imaging.BitmapCacheOption @cacheOption) { return default; }
        public static global::System.Windows.Media.Imaging.BitmapDecoder @Create(global::System.Uri @bitmapUri, global::System.Windows.Media.Imaging.BitmapCreateOptions @createOptions, global::System.Windows.Media.Imaging.BitmapCacheOption @cacheOption, global::System.Net.Cache.RequestCachePolicy @uriCachePolicy) { return default; }
        public static global::System.Windows.Media.Imaging.BitmapDecoder @Create(global::System.Uri @bitmapUri, global::System.Windows.Media.Imaging.BitmapCreateOptions @createOptions, global::System.Windows.Media.Imaging.BitmapCacheOption @cacheOption) { return default; }
        public virtual global::System.Collections.ObjectModel.ReadOnlyCollection<global::System.Windows.Media.Imaging.BitmapFrame> @Frames { get; }
        public BitmapDecoder() { }
    }
    public class BitmapEncoder : global::System.Windows.Threading.DispatcherObject
    {
        public virtual global::System.Collections.Generic.IList<global::System.Windows.Media.Imaging.BitmapFrame> @Frames { get; set; }
        public virtual void @Save(global::System.IO.Stream @stream) { }
        public BitmapEncoder() { }
    }
    public class BitmapFrame : global::System.Windows.Media.Imaging.BitmapSource
    {
        public static global::System.Windows.Media.Imaging.BitmapFrame @Create(global::System.IO.Stream @bitmapStream, global::System.Windows.Media.Imaging.BitmapCreateOptions @createOptions, global::System.Windows.Media.Imaging.BitmapCacheOption @cacheOption) { return default; }
        public static global::System.Windows.Media.Imaging.BitmapFrame @Create(global::System.IO.Stream @bitmapStream) { return default; }
        public static global::System.Windows.Media.Imaging.BitmapFrame @Create(global::System.Uri @bitmapUri, global::System.Net.Cache.RequestCachePolicy @uriCachePolicy) { return default; }
        public static global::System.Windows.Media.Imaging.BitmapFrame @Create(global::System.Uri @bitmapUri, global::System.Windows.Media.Imaging.BitmapCreateOptions @createOptions, global::System.Windows.Media.Imaging.BitmapCacheOption @cacheOption, global::System.Net.Cache.RequestCachePolicy @uriCachePolicy) { return default; }
        public static global::System.Windows.Media.Imaging.BitmapFrame @Create(global::System.Uri @bitmapUri, global::System.Windows.Media.Imaging.BitmapCreateOptions @createOptions, global::System.Windows.Media.Imaging.BitmapCacheOption @cacheOption) { return default; }
        public static global::System.Windows.Media.Imaging.BitmapFrame @Create(global::System.Uri @bitmapUri) { return default; }
        public static global::System.Windows.Media.Imaging.BitmapFrame @Create(global::System.Windows.Media.Imaging.BitmapSource @source, global::System.Windows.Media.Imaging.BitmapSource @thumbnail, global::System.Windows.Media.Imaging.BitmapMetadata @metadata, global::System.Collections.ObjectModel.ReadOnlyCollection<global::System.Windows.Media.ColorContext> @colorContexts) { return default; }
        public static global::System.Windows.Media.Imaging.BitmapFrame @Create(global::System.Windows.Media.Imaging.BitmapSource @source, global::System.Windows.Media.Imaging.BitmapSource @thumbnail) { return default; }
        public static global::System.Windows.Media.Imaging.BitmapFrame @Create(global::System.Windows.Media.Imaging.BitmapSource @source) { return default; }
        public BitmapFrame() { }
    }
    public class BitmapImage : global::System.Windows.Media.Imaging.BitmapSource
    {
        public BitmapImage() { }
        public BitmapImage(global::System.Uri @uriSource, global::System.Net.Cache.RequestCachePolicy @uriCachePolicy) { }
        public BitmapImage(global::System.Uri @uriSource) { }
        public void @BeginInit() { }
        public void @EndInit() { }
        public global::System.Uri @UriSource { get; set; }
    }
    public class BitmapMetadata : global::System.Windows.Media.ImageMetadata
    {
        public BitmapMetadata() { }
    }
    public class BitmapSizeOptions
    {
        public static global::System.Windows.Media.Imaging.BitmapSizeOptions @FromEmptyOptions() { return default; }
        public BitmapSizeOptions() { }
    }
    public class BitmapSource : global::System.Windows.Media.ImageSource
    {
        public virtual global::System.Int32 @PixelHeight { get; }
        public virtual global::System.Int32 @PixelWidth { get; }
        public BitmapSource() { }
    }
    public class PngBitmapEncoder : global::System.Windows.Media.Imaging.BitmapEncoder
    {
        public PngBitmapEncoder() { }
    }
    public class RenderTargetBitmap : global::System.Windows.Media.Imaging.BitmapSource
    {
        public RenderTargetBitmap(global::System.Int32 @pixelWidth, global::System.Int32 @pixelHeight, global::System.Double @dpiX, global::System.Double @dpiY, global::System.Windows.Media.PixelFormat @pixelFormat) { }
        public void @Render(global::System.Windows.Media.Visual @visual) { }
        public RenderTargetBitmap() { }
    }
}
namespace System.Windows.Media.Media3D
{
    public class HitTestParameters3D
    {
        public HitTestParameters3D() { }
    }
    public class Visual3D : global::System.Windows.DependencyObject
    {
        public Visual3D() { }
    }
}
