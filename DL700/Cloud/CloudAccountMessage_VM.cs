/*
 * View model for a message dialog. It stores the title, message and link text once at construction
 * and exposes them read-only. It offers two commands: one passes the url to Helpers.OpenBrowser,
 * and the other closes the view through its ViewService with a true result.
 */
using ObdaLio.Helpers;
using System.Windows;

namespace LORRIRIA.Cloud
{
    public class CloudAccountMessageVM : Helper_Classes.ViewModelViewServiceBase
    {
        #region Fields

        private readonly string _title;
        private readonly string _message;
        private readonly string _urlText;
        private readonly RelayCommand _urlCommand;
        private readonly RelayCommand _okCommand;

        #endregion Fields

        #region Constructors
        public CloudAccountMessageVM(Helper_Classes.ViewService service, string title, string message, string url = null, string urlText = null)
            : base(service)
        {
            _title = title;
            _message = message;
            _urlText = urlText;
            // The url is captured by the lambda rather than kept in a field, so it is used only
            // when the command runs. When omitted, url and urlText default to null.
            _urlCommand = new RelayCommand(a => { Helpers.OpenBrowser(url); });
            _okCommand = new RelayCommand(_ => ViewService.Close(true));
        }
        #endregion Constructors

        #region Properties

        #region Public
        public string Title => _title;
        public string Message => _message;
        public string UrlText => _urlText;
        public RelayCommand UrlCommand => _urlCommand;
        public RelayCommand OkCommand => _okCommand;
        #endregion Public

        #endregion Properties
    }
}
