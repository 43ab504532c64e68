/*
 * Lets a ListBox or DataGrid run an ICommand on a left-button double-click, set through an
 * attached property from XAML or code. Setting ListDoubleClickCommand or
 * DataGridDoubleClickCommand fires its change callback, which subscribes a shared static handler
 * to MouseDoubleClick when a command first appears and unsubscribes it when the command is
 * cleared. At click time the handler reads the command back from the clicked control, so no
 * per-control state is kept. The command gets the control itself as its parameter and runs only if
 * CanExecute returns true.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace LORRIRIA.Helper_Classes
{
    public static class CommandHelpers
    {
        /// <summary>
        /// The change callback in the metadata is what hooks up the event. Attaching this property
        /// to anything other than a ListBox stores the value but wires nothing.
        /// </summary>
        public static readonly DependencyProperty ListDoubleClickProperty = DependencyProperty.RegisterAttached("ListDoubleClickCommand", typeof(ICommand), typeof(CommandHelpers), new PropertyMetadata(AttachOrRemoveListDoubleClickEvent));

        public static ICommand GetListDoubleClickCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(ListDoubleClickProperty);
        }

        public static void SetListDoubleClickCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(ListDoubleClickProperty, value);
        }

        /// <summary>
        /// If DependencyPropertyChangedEventArgs.NewValue is null and DependencyPropertyChangedEventArgs.OldValue is not null, then un-subscribe
        /// the MouseDoubleClick event.  If DependencyPropertyChangedEventArgs.NewValue is not null and DependencyPropertyChangedEventArgs.OldValue is null, then subscribe
        /// the MouseDoubleClick event.
        /// </summary>
        public static void AttachOrRemoveListDoubleClickEvent(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var senderControl = obj as ListBox;
            if (senderControl == null)
                return;
            ICommand doubleClickCommand = (ICommand)args.NewValue;

            // Only null-to-command and command-to-null changes touch the event, so the handler is
            // not added twice by repeated sets. Swapping one command for another needs no
            // resubscription, because the handler looks the command up on each click.
            if (args.OldValue == null && args.NewValue != null)
            {
                senderControl.MouseDoubleClick += ExecuteListDoubleClick;
            }
            else if (args.OldValue != null && args.NewValue == null)
            {
                senderControl.MouseDoubleClick -= ExecuteListDoubleClick;
            }
        }

        private static void ExecuteListDoubleClick(object sender, MouseButtonEventArgs args)
        {
            // A right or middle double-click also raises MouseDoubleClick, so any button but the
            // left one is ignored.
            if (args.ChangedButton != MouseButton.Left)
                return;
            DependencyObject senderUIComponent = sender as DependencyObject;

            ICommand doubleClickCommand = (ICommand)senderUIComponent.GetValue(ListDoubleClickProperty);
            if (doubleClickCommand != null)
            {
                if (doubleClickCommand.CanExecute(senderUIComponent))
                    doubleClickCommand.Execute(senderUIComponent);
            }
        }

        public static readonly DependencyProperty DataGridDoubleClickProperty = DependencyProperty.RegisterAttached("DataGridDoubleClickCommand", typeof(ICommand), typeof(CommandHelpers), new PropertyMetadata(AttachOrRemoveDataGridDoubleClickEvent));

        public static ICommand GetDataGridDoubleClickCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(DataGridDoubleClickProperty);
        }

        public static void SetDataGridDoubleClickCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(DataGridDoubleClickProperty, value);
        }

        /// <summary>
        /// If DependencyPropertyChangedEventArgs.NewValue is null and DependencyPropertyChangedEventArgs.OldValue is not null, then un-subscribe
        /// the MouseDoubleClick event.  If DependencyPropertyChangedEventArgs.NewValue is not null and DependencyPropertyChangedEventArgs.OldValue is null, then subscribe
        /// the MouseDoubleClick event.
        /// </summary>
        public static void AttachOrRemoveDataGridDoubleClickEvent(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var senderControl = obj as DataGrid;
            if (senderControl == null)
                return;
            ICommand doubleClickCommand = (ICommand)args.NewValue;

            if (args.OldValue == null && args.NewValue != null)
            {
                senderControl.MouseDoubleClick += ExecuteDataGridDoubleClick;
            }
            else if (args.OldValue != null && args.NewValue == null)
            {
                senderControl.MouseDoubleClick -= ExecuteDataGridDoubleClick;
            }
        }

        private static void ExecuteDataGridDoubleClick(object sender, MouseButtonEventArgs args)
        {
            // Besides the left-button check, this hit-tests the grid at the pointer position and
            // passes the element hit to GetParent<DataGridRow>. A null result leaves the command
            // unrun, so only clicks tied to a row get through.
            if (args.ChangedButton != MouseButton.Left || (System.Windows.Media.VisualTreeHelper.HitTest(args.Source as DataGrid, args.GetPosition(args.Source as DataGrid)).VisualHit as UIElement).GetParent<DataGridRow>() == null)
                return;
            DependencyObject senderUIComponent = sender as DependencyObject;

            // The command is read at click time from the grid itself, so the one most recently set
            // on that grid is the one run.
            ICommand doubleClickCommand = (ICommand)senderUIComponent.GetValue(DataGridDoubleClickProperty);
            if (doubleClickCommand != null)
            {
                if (doubleClickCommand.CanExecute(senderUIComponent))
                    doubleClickCommand.Execute(senderUIComponent);
            }
        }
    }
}
