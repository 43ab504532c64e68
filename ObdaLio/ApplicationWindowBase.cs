/*
 * Window base class that closes itself on request from its data context. Whenever the new
 * DataContext implements IRequestCloseVM, a handler is attached that calls Close when that view
 * model raises RequestClose.
 */
using System.Windows;

namespace ObdaLio
{
    public class ApplicationWindowBase : Window
    {
        public ApplicationWindowBase()
            : base()
        {
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is ViewModels.IRequestCloseVM)
            {
                ((ViewModels.IRequestCloseVM)e.NewValue).RequestClose += (s, ea) => this.Close();
            }
        }
    }
}
