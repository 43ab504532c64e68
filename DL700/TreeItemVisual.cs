/*
 * Defines an attached IsDragOver flag that can be set on a TreeViewItem and read through bindings
 * or triggers. It defaults to false, and its typed accessors accept only TreeViewItem.
 */
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA
{
    public class TreeItemVisual
    {
        public static readonly DependencyProperty IsDragOverProperty =
          DependencyProperty.RegisterAttached("IsDragOver",
              typeof(bool),
              typeof(TreeItemVisual),
              new FrameworkPropertyMetadata(false));

        public static bool GetIsDragOver(TreeViewItem obj)
        {
            return (bool)obj.GetValue(IsDragOverProperty);
        }

        public static void SetIsDragOver(TreeViewItem obj, bool value)
        {
            obj.SetValue(IsDragOverProperty, value);
        }
    }
}
