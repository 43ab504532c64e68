/*
 * Scrolls the packet list to its newest item whenever its bound collection reports a change.
 */
using System;
using System.Windows;
using System.Collections.Specialized;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for DirectCommunication.xaml
    /// </summary>
    public partial class DirectCommunicationDialog : Window
    {
        public DirectCommunicationDialog()
        {
            InitializeComponent();
        }

        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);
            // The handler is attached only if ItemsSource raises collection-change events at
            // render time. A source assigned later is not hooked.
            INotifyCollectionChanged incc = lstPackets.ItemsSource as INotifyCollectionChanged;
            if (incc != null)
            {
                incc.CollectionChanged += notify_CollectionChanged;
            }
        }

        void notify_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // This guard skips scrolling when a change, such as a reset, leaves the list empty.
            if (lstPackets.Items.Count > 0)
            {
                lstPackets.ScrollIntoView(lstPackets.Items[lstPackets.Items.Count - 1]);
            }
        }

    }
}
