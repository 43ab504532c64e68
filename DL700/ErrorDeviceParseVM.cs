/*
 * Backs the device-parse error dialog with a report text that raises change notification only on a
 * real change, and an OK command that closes the view.
 */
using System;
using ObdaLio.Helpers;
using LORRIRIA.Helper_Classes;

namespace LORRIRIA
{
    public class ErrorDeviceParseVM : ViewModelViewServiceBase
    {
        private string _reportText;

        private readonly RelayCommand _okCommand;

        public ErrorDeviceParseVM(ViewService service)
            : base(service)
        {
            // OK stays disabled while ReportText is null, empty or only whitespace, and executing
            // it passes true to ViewService.Close.
            _okCommand = new RelayCommand(_ => ViewService.Close(true),
                _ => !String.IsNullOrWhiteSpace(ReportText));
        }

        public String ReportText
        {
            get { return _reportText; }
            set
            {
                if (Equals(_reportText, value)) return;
                _reportText = value;
                OnPropertyChanged("ReportText");
            }
        }

        public RelayCommand OkCommand { get { return _okCommand; } }
    }
}
