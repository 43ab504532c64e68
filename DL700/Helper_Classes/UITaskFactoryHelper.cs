using System.Threading.Tasks;
using System.Windows;
using VelleNix;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// Controls access to the UI thread
    /// </summary>
    public static class UITaskFactoryHelper
    {
        /// <summary>
        /// Gets the instance of the ui task factory
        /// </summary>
        public static TaskFactory UIFactory { get; private set; }

        /// <summary>
        /// Initializes the ui task factory
        /// </summary>
        public static void Initialize()
        {
            // Must run on the UI thread: the scheduler captures that thread's synchronization
            // context, and tasks started through UIFactory run there.
            UIFactory = new TaskFactory(TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
