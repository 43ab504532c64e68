// Stand-in for WPFLocalizeExtension's LocalizeDictionary (outside library, not served):
// the culture the program's localized texts follow, with change notification.
using System.ComponentModel;
using System.Globalization;
using System.Threading;

namespace WPFLocalizeExtension.Engine
{
    public sealed class LocalizeDictionary : INotifyPropertyChanged
    {
        public static LocalizeDictionary Instance { get; } = new LocalizeDictionary();

        public static CultureInfo CurrentCulture => Instance.Culture;

        private CultureInfo culture = Thread.CurrentThread.CurrentUICulture;

        public CultureInfo Culture
        {
            get { return culture; }
            set
            {
                if (value == null || Equals(value, culture)) return;
                culture = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Culture)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
