using MTCommon;
using System;
using System.Timers;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// Provides an Instance that will keep track of the current time as to allow bindings of the current time.
    /// </summary>
    public sealed class BindableDateTime : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Elapsed runs on a thread-pool thread, so PropertyChanged is raised off the UI thread.
        /// </summary>
        private System.Timers.Timer _timer = new Timer(1000);  //1 second
        private static readonly BindableDateTime _instance;
        static BindableDateTime()
        {
            _instance = new BindableDateTime();
        }
        /// <summary>
        /// Private, so the single static instance owns the timer. It is never stopped.
        /// </summary>
        private BindableDateTime()
        {
            _timer.Elapsed += _timer_Elapsed;
            _timer.Start();
        }

        /// <summary>
        /// Read fresh on each access. The timer only signals bindings to re-read, about once per
        /// second.
        /// </summary>
        public DateTime Now
        {
            get
            {
                return DateTime.Now;
            }
        }

        public static BindableDateTime Instance
        {
            get
            {
                return _instance;
            }
        }

        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            OnPropertyChanged("Now");
        }
    }
}
