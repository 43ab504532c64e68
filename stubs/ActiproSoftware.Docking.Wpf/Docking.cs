// Stand-in for ActiproSoftware.Windows.Controls.Docking (Actipro Docking, not to be had): a dock site whose workspace
// shows document windows as tabs in side-by-side tabbed containers, and tool windows placed in its content.
// Documents open, activate, close and move to a new container; the site tells which one is primary and offers a
// context menu on each document tab.
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace ActiproSoftware.Windows.Controls.Docking
{
    public enum DockingMenuKind { Window }

    public class DockingWindowEventArgs : EventArgs
    {
        public DockingWindowEventArgs(DockingWindow window) { Window = window; }
        public DockingWindow Window { get; private set; }
    }

    public class DockingWindowsEventArgs : EventArgs
    {
        public DockingWindowsEventArgs(IEnumerable<DockingWindow> windows) { Windows = windows.ToList(); }
        public IList<DockingWindow> Windows { get; private set; }
    }

    /// <summary>The context menu about to open for a window; handlers may add items.</summary>
    public class DockingMenuEventArgs : EventArgs
    {
        public DockingMenuEventArgs(DockingWindow window, DockingMenuKind kind, ContextMenu menu) { Window = window; Kind = kind; Menu = menu; }
        public DockingWindow Window { get; private set; }
        public DockingMenuKind Kind { get; private set; }
        public ContextMenu Menu { get; private set; }
    }

    public class DockSite : ContentControl
    {
        private DocumentWindow primaryDocument;

        public DockSite()
        {
            PrimaryDockHost = new DockHost(this);
            Switcher = new Control { Template = new ControlTemplate(typeof(Control)) };
        }

        public event EventHandler<DockingWindowsEventArgs> WindowClosed;
        public event EventHandler<DockingWindowEventArgs> PrimaryDocumentChanged;
        public event EventHandler<DockingMenuEventArgs> WindowContextMenu;

        /// <summary>The document windows opened on this site.</summary>
        public ObservableCollection<DocumentWindow> DocumentWindows { get; } = new ObservableCollection<DocumentWindow>();
        public IEnumerable<DockingWindow> Documents { get { return DocumentWindows; } }
        /// <summary>The tool windows placed in the site's content.</summary>
        public IEnumerable<ToolWindow> ToolWindows { get { return LogicalDescendants(this).OfType<ToolWindow>(); } }
        public DockingWindow ActiveWindow { get; private set; }
        public DockHost PrimaryDockHost { get; private set; }
        /// <summary>The window switcher (a plain control with an empty template).</summary>
        public Control Switcher { get; private set; }

        /// <summary>The document shown last activated (null when none is open).</summary>
        public DocumentWindow PrimaryDocument
        {
            get { return primaryDocument; }
            private set
            {
                if (primaryDocument == value) return;
                primaryDocument = value;
                PrimaryDocumentChanged?.Invoke(this, new DockingWindowEventArgs(value));
            }
        }

        internal static IEnumerable<DependencyObject> LogicalDescendants(DependencyObject root)
        {
            foreach (DependencyObject child in LogicalTreeHelper.GetChildren(root).OfType<DependencyObject>())
            {
                yield return child;
                foreach (DependencyObject d in LogicalDescendants(child)) yield return d;
            }
        }

        internal void OnActivated(DockingWindow window)
        {
            ActiveWindow = window;
            if (window is DocumentWindow) PrimaryDocument = (DocumentWindow)window;
        }

        internal void OnClosed(DockingWindow window)
        {
            var document = window as DocumentWindow;
            if (document != null) DocumentWindows.Remove(document);
            if (ActiveWindow == window) ActiveWindow = null;
            if (PrimaryDocument == window)
                PrimaryDocument = PrimaryDockHost.MdiHost?.Containers.Select(c => c.SelectedWindow).OfType<DocumentWindow>().FirstOrDefault();
            WindowClosed?.Invoke(this, new DockingWindowsEventArgs(new[] { window }));
        }

        internal void OnContextMenu(DockingWindow window, ContextMenu menu)
        {
            WindowContextMenu?.Invoke(this, new DockingMenuEventArgs(window, DockingMenuKind.Window, menu));
        }
    }

    /// <summary>The site's main host: its workspace and the tabbed MDI host in it.</summary>
    public class DockHost
    {
        private readonly DockSite site;

        internal DockHost(DockSite site) { this.site = site; }

        /// <summary>The workspace placed in the site's content; when the site has no content, one is made.</summary>
        public Workspace Workspace
        {
            get
            {
                if (site.Content == null) site.Content = new Workspace();
                return site.Content as Workspace ?? DockSite.LogicalDescendants(site).OfType<Workspace>().FirstOrDefault();
            }
        }

        public TabbedMdiHost MdiHost { get { return Workspace?.Content as TabbedMdiHost; } }
    }

    /// <summary>The documents area; holds a <see cref="TabbedMdiHost"/>.</summary>
    public class Workspace : ContentControl
    {
        public Workspace() { Content = new TabbedMdiHost(); }
    }

    /// <summary>Holds the split container of the tabbed document containers.</summary>
    public class TabbedMdiHost : Decorator
    {
        public TabbedMdiHost() { Child = new SplitContainer(); }

        internal IEnumerable<TabbedMdiContainer> Containers { get { return ((SplitContainer)Child).Children.OfType<TabbedMdiContainer>(); } }

        /// <summary>The container to open a document in: the active document's, else the first (made when there is none).</summary>
        internal TabbedMdiContainer TargetContainer(DockSite site)
        {
            TabbedMdiContainer container = (site.ActiveWindow as DocumentWindow)?.Container ?? Containers.FirstOrDefault();
            return container ?? ((SplitContainer)Child).Add(new TabbedMdiContainer());
        }
    }

    /// <summary>Lays its children side by side in equal columns.</summary>
    public class SplitContainer : Grid
    {
        internal TabbedMdiContainer Add(TabbedMdiContainer container)
        {
            Children.Add(container);
            ResizeSlots();
            return container;
        }

        /// <summary>Gives every child an equal share of the width again.</summary>
        public void ResizeSlots()
        {
            ColumnDefinitions.Clear();
            for (int i = 0; i < Children.Count; i++)
            {
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                SetColumn(Children[i], i);
            }
        }
    }

    /// <summary>Tabs of document windows.</summary>
    public class TabbedMdiContainer : TabControl
    {
        public IEnumerable<DockingWindow> Windows { get { return Items.OfType<TabItem>().Select(t => t.Content).OfType<DockingWindow>(); } }

        internal DockingWindow SelectedWindow { get { return (SelectedItem as TabItem)?.Content as DockingWindow; } }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (e.Source == this && SelectedWindow != null) SelectedWindow.DockSite?.OnActivated(SelectedWindow);
        }
    }

    /// <summary>A window of a dock site: shows its content under its title.</summary>
    public abstract class DockingWindow : ContentControl
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(DockingWindow));
        public static readonly DependencyProperty TabToolTipProperty = DependencyProperty.Register("TabToolTip", typeof(object), typeof(DockingWindow));

        protected DockingWindow() { }

        protected DockingWindow(DockSite dockSite, string name, string title, ImageSource image, object content)
        {
            DockSite = dockSite;
            if (name != null && CodeGenerator.IsValidLanguageIndependentIdentifier(name)) Name = name;
            Title = title;
            ImageSource = image;
            Content = content;
        }

        public DockSite DockSite { get; protected set; }
        public string Title { get { return (string)GetValue(TitleProperty); } set { SetValue(TitleProperty, value); } }
        /// <summary>The tool tip of the window's tab.</summary>
        public object TabToolTip { get { return GetValue(TabToolTipProperty); } set { SetValue(TabToolTipProperty, value); } }
        public ImageSource ImageSource { get; set; }
        /// <summary>Whether the window may be attached to (docked with) other windows.</summary>
        public bool CanAttach { get; set; }

        public abstract void Activate();

        /// <summary>Closes the window; true when it was closed.</summary>
        public abstract bool Close();
    }

    public class DocumentWindow : DockingWindow
    {
        public DocumentWindow() { }

        public DocumentWindow(DockSite dockSite) : this(dockSite, null, null, null, null) { }

        public DocumentWindow(DockSite dockSite, string name, string title, ImageSource image, object content) : base(dockSite, name, title, image, content)
        {
            dockSite?.DocumentWindows.Add(this);
        }

        internal TabbedMdiContainer Container { get { return (Parent as TabItem)?.Parent as TabbedMdiContainer; } }

        /// <summary>Opens the window as a tab of the workspace (if it is not open yet), selects and focuses it.</summary>
        public override void Activate()
        {
            if (DockSite == null) return;
            if (!DockSite.DocumentWindows.Contains(this)) DockSite.DocumentWindows.Add(this);
            TabbedMdiContainer container = Container;
            if (container == null) AddTo(container = DockSite.PrimaryDockHost.MdiHost.TargetContainer(DockSite));
            container.SelectedItem = Parent;
            DockSite.OnActivated(this);
            Focus();
        }

        public override bool Close()
        {
            RemoveFromContainer();
            DockSite?.OnClosed(this);
            return true;
        }

        /// <summary>Moves the window into a new container to the right of the others.</summary>
        public void MoveToNewVerticalContainer()
        {
            SplitContainer split = (Container?.Parent ?? DockSite?.PrimaryDockHost.MdiHost?.Child) as SplitContainer;
            if (split == null) return;
            RemoveFromContainer();
            AddTo(split.Add(new TabbedMdiContainer()));
            Activate();
        }

        private void AddTo(TabbedMdiContainer container)
        {
            var tab = new TabItem { Content = this, ContextMenu = new ContextMenu() };
            tab.SetBinding(HeaderedContentControl.HeaderProperty, new Binding("Title") { Source = this });
            tab.SetBinding(ToolTipProperty, new Binding("TabToolTip") { Source = this });
            tab.ContextMenuOpening += (s, e) => FillContextMenu(tab.ContextMenu);
            container.Items.Add(tab);
        }

        /// <summary>Close, Close All But This, Close All; then the site's handlers may add their items.</summary>
        private void FillContextMenu(ContextMenu menu)
        {
            menu.Items.Clear();
            Func<string, Action, MenuItem> item = (header, action) => { var mi = new MenuItem { Header = header }; mi.Click += (s, e) => action(); return mi; };
            menu.Items.Add(item("Close", () => Close()));
            menu.Items.Add(item("Close All But This", () => { foreach (var w in DockSite.DocumentWindows.Where(w => w != this).ToList()) w.Close(); }));
            menu.Items.Add(item("Close All", () => { foreach (var w in DockSite.DocumentWindows.ToList()) w.Close(); }));
            DockSite?.OnContextMenu(this, menu);
        }

        private void RemoveFromContainer()
        {
            TabbedMdiContainer container = Container;
            if (container == null) return;
            var tab = (TabItem)Parent;
            container.Items.Remove(tab);
            tab.Content = null;
            container.UpdateLayout();  // the container's content presenter lets go of the window before it is shown elsewhere
            var split = container.Parent as SplitContainer;
            if (container.Items.Count == 0 && split != null && split.Children.Count > 1)
            {
                split.Children.Remove(container);
                split.ResizeSlots();
            }
        }
    }

    /// <summary>A tool window placed in the dock site's content; closing hides it, activating shows and focuses it.</summary>
    public class ToolWindow : DockingWindow
    {
        /// <summary>Whether the tool window is the selected one of its tab group; setting it selects and activates it.</summary>
        public bool IsSelected
        {
            get { var s = Parent as System.Windows.Controls.Primitives.Selector; return s != null ? s.SelectedItem == this : IsVisible; }
            set { if (!value) return; var s = Parent as System.Windows.Controls.Primitives.Selector; if (s != null) s.SelectedItem = this; Activate(); }
        }

        public override void Activate()
        {
            Visibility = Visibility.Visible;
            Focus();
            Site()?.OnActivated(this);
        }

        public override bool Close()
        {
            Visibility = Visibility.Collapsed;
            Site()?.OnClosed(this);
            return true;
        }

        private DockSite Site()
        {
            DependencyObject d = this;
            while (d != null && !(d is DockSite)) d = LogicalTreeHelper.GetParent(d);
            return DockSite = d as DockSite;
        }
    }
}
