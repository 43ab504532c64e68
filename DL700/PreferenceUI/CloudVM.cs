/*
 * Backs the cloud section of the preferences dialog: it mirrors the stored cloud configuration
 * into bindable properties, runs login and logout against the shared CloudManager.Manager, and
 * writes edits back into Preferences.CloudConfiguration. The constructor subscribes to the
 * manager's property-change event so the connection flag and the logger-usage text follow the live
 * API, and Dispose removes that subscription. LoadSettings fills the properties from configuration
 * and SaveChanges writes them back. Login first stores the server settings, then connects. On
 * success it saves the returned authentication data as the key and reloads the settings; each
 * failure code maps to a message or an account dialog.
 */
namespace LORRIRIA.PreferenceUI
{
    using System;
    using LORRIRIA.Helper_Classes;
    using System.Windows;
    using System.ComponentModel;
    using VelleNix;
    using PRIRONOR.Cloud.Common;
    using LORRIRIA.Properties;
    using PRIRONOR.Cloud.DB.API;
    using LORRIRIA.PrivateLabel;
    using ObdaLio;
    using ObdaLio.Helpers;
    using LORRIRIA.Cloud;
    using LORRIRIA.Security;

    /// <summary>
    /// CloudVM Preferences
    /// </summary>
    public class CloudVM : PrefsVM
    {
        private string _username;

        private bool _useCustomServer;

        private bool _unlimitedRetries;

        /// <summary>
        /// Shows messages and dialogs; its Parent's Dispatcher is used to build the account dialogs
        /// during login.
        /// </summary>
        private ViewService _viewService;
        /// <summary>
        /// Supplies the password when a login starts and clears it on logout; this class never
        /// keeps the password in a field.
        /// </summary>
        private readonly ILogin _loginInfo;
        private string _deviceUsageText;
        private bool _isConnected;
        private readonly RelayCommand _logInCommand;
        private readonly RelayCommand _logOutCommand;
        private readonly RelayCommand _forgotPasswordCommand;
        private readonly RelayCommand _createAccountCommand;
        private readonly RelayCommand _viewDataCommand;
        private readonly RelayCommand _learnMoreCommand;
        private readonly RelayCommand _upgradeAccountCommand;
        /// <summary>
        /// Holds the stored authentication data; the command predicates treat a non-blank key as
        /// being logged in.
        /// </summary>
        private string _key = string.Empty;
        private string _customServerAndPort = string.Empty;

        #region Constructors

        public CloudVM(ViewService service, ILogin loginInfo)
        {
            _loginInfo = loginInfo;
            _viewService = service;
            // Takes the current state once here, because the event below only reports later
            // changes.
            IsConnected = CloudManager.Manager.IsConnected;

            // The shared manager keeps a reference to this instance through this handler until
            // Dispose unsubscribes it.
            CloudManager.Manager.ApiPropertyChanged += Manager_ApiPropertyChanged;
            // Login is enabled only with a username, a password and no stored key. Example:
            // username "a", password set and Key empty gives enabled; after a successful login Key
            // holds AuthenticationData and the predicate turns false.
            _logInCommand = new RelayCommand(LogIn, _ => !string.IsNullOrWhiteSpace(_username) && string.IsNullOrWhiteSpace(Key) && !string.IsNullOrWhiteSpace(_loginInfo.GetPassword()));
            // Logout needs only one of username or key, so a leftover key alone can still be
            // cleared.
            _logOutCommand = new RelayCommand(LogOut, _ => !string.IsNullOrWhiteSpace(_username) || !string.IsNullOrWhiteSpace(Key));
            // These five commands only open label-specific pages in a browser and touch no state
            // here.
            _forgotPasswordCommand = new RelayCommand(_ => Helpers.OpenBrowser(PrivateLabel.LabelingInformation.CloudInfo.ForgotPasswordUrl));
            _createAccountCommand = new RelayCommand(_ => Helpers.OpenBrowser(PrivateLabel.LabelingInformation.CloudInfo.SignupUrl));
            _viewDataCommand = new RelayCommand(_ => Helpers.OpenBrowser(PrivateLabel.LabelingInformation.CloudInfo.SummaryUrl));
            _learnMoreCommand = new RelayCommand(_ => Helpers.OpenBrowser(PrivateLabel.LabelingInformation.CloudInfo.LearnMoreUrl));
            _upgradeAccountCommand = new RelayCommand(_ => Helpers.OpenBrowser(PrivateLabel.LabelingInformation.CloudInfo.AccountUrl));
        }

        #endregion Constructors

        #region Properties
        public string DeviceUsageText
        {
            get { return _deviceUsageText; }
            set
            {
                if (Equals(_deviceUsageText, value))
                    return;
                _deviceUsageText = value;
                OnPropertyChanged("DeviceUsageText");
            }
        }

        public bool IsConnected
        {
            get { return _isConnected; }
            set
            {
                if (Equals(_isConnected, value))
                    return;
                _isConnected = value;
                OnPropertyChanged("IsConnected");
            }
        }

        public RelayCommand LogInCommand
        {
            get { return _logInCommand; }
        }

        public RelayCommand LogOutCommand
        {
            get { return _logOutCommand; }
        }

        public RelayCommand ForgotPasswordCommand
        {
            get { return _forgotPasswordCommand; }
        }

        public RelayCommand CreateAccountCommand
        {
            get { return _createAccountCommand; }
        }

        public RelayCommand ViewDataCommand
        {
            get { return _viewDataCommand; }
        }

        public RelayCommand LearnMoreCommand
        {
            get { return _learnMoreCommand; }
        }

        public RelayCommand UpgradeAccountCommand
        {
            get { return _upgradeAccountCommand; }
        }

        /// <summary>
        /// The setter is private: only LoadSettings and LogOut change the key from this class.
        /// </summary>
        public String Key
        {
            get { return _key; }

            private set
            {
                if (Equals(_key, value))
                    return;
                _key = value;
                OnPropertyChanged("Key");
            }
        }

        /// <summary>
        /// Edits stay in memory until SaveChanges or a successful login writes them to the
        /// configuration.
        /// </summary>
        public string Username
        {
            get { return _username; }

            set
            {
                if (Equals(_username, value))
                    return;
                _username = value;
                OnPropertyChanged("Username");
            }
        }

        public bool UseCustomServer
        {
            get { return _useCustomServer; }

            set
            {
                if (Equals(_useCustomServer, value))
                    return;
                _useCustomServer = value;
                OnPropertyChanged("UseCustomServer");
            }
        }

        public string CustomServerAndPort
        {
            get { return _customServerAndPort; }
            set
            {
                if (Equals(_customServerAndPort, value))
                    return;
                _customServerAndPort = value;
                OnPropertyChanged("CustomServerAndPort");
            }
        }

        public bool UnlimitedRetries
        {
            get { return _unlimitedRetries; }

            set
            {
                if (_unlimitedRetries == value)
                    return;
                _unlimitedRetries = value;
                OnPropertyChanged("UnlimitedRetries");
            }
        }

        /// <summary>
        /// Evaluated on every read rather than cached, so it reflects the current user's rights
        /// each time it is bound.
        /// </summary>
        public Boolean UserHasPermission
        {
            get
            {
                return Secure.CurrentUserHasPermission(Security.UserPermissions.ManageCloudOptions);
            }
        }

        #endregion Properties

        #region Events

        private void Manager_ApiPropertyChanged(object sender, MT4Api.ApiPropertyChangedEventArgs e)
        {
            switch (e.Prop)
            {
                case MT4Api.ApiProp.Status:
                    // Only the exact Connected state shows as connected; every other status shows
                    // as disconnected.
                    IsConnected = (ConnectionStates)e.NewValue == ConnectionStates.Connected;
                    break;

                case MT4Api.ApiProp.ClaimedLoggers:
                case MT4Api.ApiProp.MaxClaims:
                    // Either count changing can change the "in use of available" text, so it is
                    // rebuilt from the manager's current values.
                    UpdateUsageText();
                    break;

                // The default label shares this branch, so any other property re-reads the
                // connection flag from the manager.
                default:
                case MT4Api.ApiProp.AuthenticationData:
                case MT4Api.ApiProp.UserProducts:
                    IsConnected = CloudManager.Manager.IsConnected;
                    break;
            }
        }

        #endregion Events

        #region Commands

        private void LogIn(object a)
        {
            // The password is read before the worker starts, and is passed as it was at that
            // moment.
            string password = _loginInfo.GetPassword();

            var loginDialog = new ProgressDialog(CloudRes.Connecting, true)
            {
                WindowStyle = WindowStyle.None,
                CancelText = Resources.Cancel,
                IsIndeterminate = true,
                SupportsCancellation = true
            };

            // The lambda has the BackgroundWorker DoWork signature; the returned flag and
            // loginDialog.Error are checked after the dialog closes.
            var success = loginDialog.RunWorkerThreadShowDialog((o, args) =>
            {
                var worker = o as System.ComponentModel.BackgroundWorker;

                // Returning here skips saving and connecting, and leaves args.Cancel unset.
                if (UseCustomServer && string.IsNullOrWhiteSpace(CustomServerAndPort))
                {
                    _viewService.ShowMessage(CloudRes.CustomServerFieldCannotBeEmpty, CloudRes.CustomServerFieldRequired);
                    return;
                }

                // The server choice is written to Preferences before
                // CloudManager.UpdateServerConfig runs, so it stays saved even if the login below
                // fails.
                SaveServerSettings();

                CloudManager.UpdateServerConfig();
                // The callback serves as the cancel check: when the user has pressed Cancel it
                // marks the work as cancelled and returns true.
                CloudResult cloudResult = CloudManager.Manager.Login(_username, password, () =>
                {
                    if (worker.CancellationPending)
                    {
                        args.Cancel = true;
                        return true;
                    }

                    return false;
                });

                if (cloudResult.IsSuccess())
                {
                    DebugOut.WriteLine("PREFERENCES", "LOG IN SUCCESSFUL");

                    // Storing the authentication data as the key makes the LogIn predicate false
                    // and keeps LogOut enabled.
                    SaveCredentials(_username, CloudManager.Manager.AuthenticationData);
                    Secure.WriteToAuditTrail(string.Format(AuditTrailRes.LoggedIntoCloudFormat, _username));

                    // Reloads every property from the configuration, so Key and Username take the
                    // values just saved and UnlimitedRetries reverts to its stored value.
                    LoadSettings();
                }
                else
                {
                    switch (cloudResult)
                    {
                        case CloudResult.EntityNotFound:
                        case CloudResult.AuthenticationFailed:
                        case CloudResult.UserValidationClientCunfigured:
                        case CloudResult.ClientCredentialsException:
                            _viewService.ShowMessage(WCFRes.WrongCredentials, WCFRes.NotAuthenticated);
                            DebugOut.WriteLine("PREFERENCES", "CloudResult {0}", cloudResult);
                            break;
                        case CloudResult.InvalidPassword:
                        case CloudResult.UserAccountLocked:
                            DebugOut.WriteLine("PREFERENCES", "CloudResult.PasswordIncorrect | CloudResult.UserAccountLocked");
                            // These results open a dialog offering the forgot-password link;
                            // Dispatcher.Invoke builds and shows it on the parent's thread and
                            // blocks the worker until then.
                            _viewService.Parent.Dispatcher.Invoke(new Action(() =>
                            {
                                var passwordResetRequiredBox = new CloudAccountMessageBox();
                                var passwordResetVM = new CloudAccountMessageVM(new ViewService(passwordResetRequiredBox), WCFRes.NotAuthenticated,
                                    CloudRes.PasswordResetRequired, PrivateLabel.LabelingInformation.CloudInfo.ForgotPasswordUrl, SecurityRes.ResetPassword);
                                passwordResetRequiredBox.DataContext = passwordResetVM;
                                _viewService.ShowDialog(passwordResetRequiredBox);
                            }));                            
                            break;
                        case CloudResult.UserPasswordResetInProcess:
                        case CloudResult.RequestPendingOrAlreadyExists:
                            DebugOut.WriteLine("PREFERENCES", "CloudResult.PasswordResetNotConfirmed | CloudResult.RequestPendingOrAlreadyExists");
                            _viewService.ShowMessage(CloudRes.PasswordResetNotConfirmed, WCFRes.NotAuthenticated);
                            break;
                        case CloudResult.AccountNotVerified:
                        case CloudResult.ValidationNotSuccessful:
                            DebugOut.WriteLine("PREFERENCES", "CloudResult.UserNotValidated | CloudResult.ValidationNotSuccessful");
                            _viewService.ShowMessage(CloudRes.AccountNotVerified, WCFRes.NotAuthenticated);
                            break;
                        case CloudResult.EntityInactive:
                        case CloudResult.AccountInactive:
                            DebugOut.WriteLine("PREFERENCES", "CloudResult.UserDeactivated | CloudResult.EntityNotActive");
                            _viewService.Parent.Dispatcher.Invoke(new Action(() =>
                            {
                                var deactivatedBox = new CloudAccountMessageBox();
                                var deactivatedVM = new CloudAccountMessageVM(new ViewService(deactivatedBox), CloudRes.AccountDeactivated,
                                    CloudRes.AccountDeactivatedLogin, null, null);
                                deactivatedBox.DataContext = deactivatedVM;
                                _viewService.ShowDialog(deactivatedBox);
                            }));                            
                            break;
                        case CloudResult.IncompatibleClientVersion:
                            DebugOut.WriteLine("PREFERENCES", "CloudResult.SoftwareUpdateRequired");
                            _viewService.ShowMessage(CloudRes.SoftwareUpdateRequiredMessage, CloudRes.UpdateRequired);
                            break;
                        // A recommended update is only logged and shows no message.
                        case CloudResult.SoftwareUpdateRecommended:
                            DebugOut.WriteLine("PREFERENCES", "CloudResult.SoftwareUpdateRecommended");
                            break;
                        default:
                            // Any other failure shows the generic message with the result code
                            // appended through AddCloudResultCode.
                            _viewService.ShowMessage(CloudRes.UnableToConnectMessage.AddCloudResultCode(cloudResult), CloudRes.CannotConnect);
                            DebugOut.WriteLine("PREFERENCES", "CloudResult {0}", cloudResult);
                            break;
                    }

                }
            });

            // An error is shown only when the dialog recorded an exception; an unsuccessful run
            // with no error shows nothing more.
            if (!success)
            {
                if (loginDialog.Error != null)
                {
                    _viewService.ShowMessage(String.Format("{0}. \n\n{1}", CloudRes.CannotConnect, loginDialog.Error.GetInnerMessage()), CloudRes.CannotConnect);
                }

            }
        }

        /// <summary>
        /// Clears the password, username and key, persists the empty credentials, then disconnects.
        /// The username is captured first because the audit entry needs it after the property is
        /// cleared.
        /// </summary>
        private void LogOut(object a)
        {
            string key = "";
            var username = Username;

            _loginInfo.ClearPassword();

            Username = string.Empty;
            Key = key;
            SaveCredentials(Username, Key);
            CloudManager.Manager.Logout();

            // No audit entry is written when nobody was logged in by name.
            if (!string.IsNullOrWhiteSpace(username))
            {
                Secure.WriteToAuditTrail(string.Format(AuditTrailRes.LoggedOutOfCloudFormat, username));
            }
        }

        #endregion Commands

        #region Methods

        #region Cached Preference Updates

        /// <summary>
        /// The retry flag is set on the configuration read here; the two helpers then each read the
        /// configuration, change their own fields and assign it back.
        /// </summary>
        public override void SaveChanges()
        {
            var cloudConfig = Preferences.CloudConfiguration;

            cloudConfig.UnlimitedUploadRetries = UnlimitedRetries;
            SaveCredentials(Username, Key);
            SaveServerSettings();
        }

        /// <summary>
        /// Read-modify-write: only the key and the username change, and assigning the object back
        /// to Preferences stores it.
        /// </summary>
        private void SaveCredentials(string username, string key)
        {
            var cloudConfig = Preferences.CloudConfiguration;

            cloudConfig.Key = key;
            cloudConfig.Username = username;

            Preferences.CloudConfiguration = cloudConfig;
        }

        /// <summary>
        /// Called both from SaveChanges and at the start of each login, so the server fields are
        /// saved even without pressing Save.
        /// </summary>
        private void SaveServerSettings()
        {
            var cloudConfig = Preferences.CloudConfiguration;

            cloudConfig.UseCustomServer = UseCustomServer;
            cloudConfig.CustomServerAndPort = CustomServerAndPort;

            Preferences.CloudConfiguration = cloudConfig;
        }

        /// <summary>
        /// Replaces all five properties with stored values, discarding unsaved edits, then rebuilds
        /// the usage text from the manager.
        /// </summary>
        public override void LoadSettings()
        {
            var cloudConfig = Preferences.CloudConfiguration;
            Key = cloudConfig.Key;
            Username = cloudConfig.Username;
            UseCustomServer = cloudConfig.UseCustomServer;
            CustomServerAndPort = cloudConfig.CustomServerAndPort;
            UnlimitedRetries = cloudConfig.UnlimitedUploadRetries;

            UpdateUsageText();
        }

        /// <summary>
        /// Must be called when the page closes; otherwise the manager keeps raising updates into
        /// this instance.
        /// </summary>
        public void Dispose()
        {
            CloudManager.Manager.ApiPropertyChanged -= Manager_ApiPropertyChanged;
        }

        /// <summary>
        /// Example: 3 loggers claimed by the account and MaximumAllowedLoggers of 10 pass 3 and 10
        /// to the LoggerUsageFormat resource.
        /// </summary>
        private void UpdateUsageText()
        {
            int inUse = CloudManager.Manager.LoggersClaimedByMyAccount.Length;
            int loggersAvailable = Convert.ToInt32(CloudManager.Manager.MaximumAllowedLoggers);

            DeviceUsageText = string.Format(CloudRes.LoggerUsageFormat, inUse, loggersAvailable);
        }

        #endregion Cached Preference Updates

        #endregion Methods
    }
}
