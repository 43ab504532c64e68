using System.Windows;
using MTCommon;
using ObdaLio.Helpers;
using LORRIRIA.Properties;
using LORRIRIA.Reports;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// Base implementation of a viewmodel that is capable of using 
    /// the view service window manager and has an initialized
    /// close window command
    /// </summary>
    public abstract class ViewModelViewServiceBase : NotifyPropertyChangedBase
    {
        #region Fields

        /// <summary>
        /// Gets the instance of the ViewService window manager
        /// </summary>
        public ViewService ViewService { get; private set; }

        /// <summary>
        /// Gets the instance of the close window command
        /// </summary>
        public RelayCommand CloseCommand { get; private set; }
        #endregion

        protected ViewModelViewServiceBase(ViewService service)
        {
            ViewService = service;
            CloseCommand = new RelayCommand(DoClose);
        }

        #region Methods

        /// <summary>
        /// The command parameter is the dialog result. Anything that is not a bool, including null,
        /// closes with true.
        /// </summary>
        private void DoClose(object dialogResult)
        {
            if (dialogResult is bool)
            {
                // The hook runs before ViewService.Close in both branches, so overrides act while
                // the view is still open.
                OnClosing((bool)dialogResult);
                ViewService.Close((bool)dialogResult);
            }
            else
            {
                OnClosing(true);
                ViewService.Close(true);
            }
        }

        /// <summary>
        /// Override hook called with the result that is about to be used. It has no way to stop the
        /// close.
        /// </summary>
        protected virtual void OnClosing(bool dialogResult)
        {

        }
        #endregion
    }
}
