/*
 * Drives a dialog that lists devices holding data in the cloud and lets the user pick which to
 * download. The constructor starts GetSummaries. GetSummaries clears the list and fetches download
 * summaries on a worker task. A continuation on the captured synchronization context then fills
 * CloudDevices with one CloudDeviceVM per serial number and sets the date range to the span of the
 * data. UpdateReadingCounts re-queries each device's reading count for the chosen range; both
 * methods record themselves in _lastAction so RetryCommand can rerun a failed load. A
 * PropertyObserver per device keeps the tri-state AllSelected in step with individual selections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VelleNix;
using PRIRONOR.Cloud;
using PRIRONOR.Cloud.Common;
using PRIRONOR.Cloud.DB.API.ApiData;
using ObdaLio.Helpers;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;

namespace LORRIRIA.Cloud
{
    /// <summary>
    /// Represents a view model that is the logic behind the <see cref="CloudDownloadView"/>. 
    /// This view model handles controlling the view to properly show the correct data.
    /// </summary>
    public class CloudDownloadVM : ViewModelViewServiceBase
    {
        /// <summary>
        /// Maps each device VM to the observer watching its IsSelected, so DisposeVM can find it
        /// and unregister it when the list is rebuilt.
        /// </summary>
        private readonly Dictionary<CloudDeviceVM, PropertyObserver<CloudDeviceVM>> _vmObservers;
        private DateTime _startTime;
        private DateTime _endTime;
        private string _status;
        private bool _isDataLoaded;
        private bool _isRetryVisible;
        private readonly string _dateTimeFormat;
        private bool? _allSelected;
        /// <summary>
        /// Holds whichever of GetSummaries or UpdateReadingCounts started most recently, so
        /// RetryLastAction can rerun it.
        /// </summary>
        private Action _lastAction;

        #region Constructor

        public CloudDownloadVM(ViewService service) : base(service)
        {
            _vmObservers = new Dictionary<CloudDeviceVM, PropertyObserver<CloudDeviceVM>>();
            _cloudDevices = new System.Collections.ObjectModel.ObservableCollection<CloudDeviceVM>();
            _dateTimeFormat = Helpers.GetDateTimeFormat();

            //Set the start/end times by default to be the last seven days.
            _endTime = DateTime.Now;
            // These local times show only until GetSummaries succeeds and replaces them with the
            // span of the stored data.
            _startTime = _endTime.AddDays(-7);

            // OK, update and select-all are disabled while a load runs because their can-execute
            // checks IsDataLoaded; toggle and retry have no such check.
            _okCommand = new RelayCommand(_ => Close(),
                _ => IsDataLoaded);

            _updateCommand = new RelayCommand(_ => UpdateReadingCounts(),
                _ => IsDataLoaded);

            _selectAllCommand = new RelayCommand(_ => GetSummaries(),
                _ => IsDataLoaded);

            _toggleSelectAllCommand = new RelayCommand(_ => ToggleSelectAll());

            _retryCommand = new RelayCommand(_ => RetryLastAction());

            // Loading starts from the constructor, so the view model must be created on the UI
            // thread: the continuation inside is scheduled on the current synchronization context.
            GetSummaries();
        }

        #endregion

        #region Collections

        private readonly System.Collections.ObjectModel.ObservableCollection<CloudDeviceVM> _cloudDevices;
        /// <summary>
        /// Gets a collection of CloudDeviceViews that represent devices in the cloud.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<CloudDeviceVM> CloudDevices
        {
            get { return _cloudDevices; }
        }

        #endregion

        #region Read-Only Properties

        public string DateTimeFormat
        {
            get { return _dateTimeFormat; }
        }

        #endregion

        #region Commands

        private readonly RelayCommand _okCommand;
        /// <summary>
        ///     Occurs when the user tries to close the View using the Cancel button or something else
        /// </summary>
        public RelayCommand OkCommand
        {
            get { return _okCommand; }
        }

        private readonly RelayCommand _selectAllCommand;
        public RelayCommand SelectAllCommand
        {
            get { return _selectAllCommand; }
        }

        private readonly RelayCommand _updateCommand;
        public RelayCommand UpdateCommand
        {
            get { return _updateCommand; }
        }

        private readonly RelayCommand _toggleSelectAllCommand;
        public RelayCommand ToggleSelectAllCommand 
        {
            get { return _toggleSelectAllCommand; }
        }

        private readonly RelayCommand _retryCommand;
        public RelayCommand RetryCommand
        {
            get { return _retryCommand; }
        }

        #endregion

        #region Binding Properties

        public string Status
        {
            get { return _status; }
            set
            {
                if (Equals(_status, value)) return;
                _status = value;
                OnPropertyChanged("Status");
            }
        }

        public bool IsDataLoaded
        {
            get { return _isDataLoaded; }
            set
            {
                if (Equals(_isDataLoaded, value)) return;
                _isDataLoaded = value;
                OnPropertyChanged("IsDataLoaded");
            }
        }

        public DateTime StartTime
        {
            get { return _startTime; }
            set
            {
                if (Equals(_startTime, value)) return;
                _startTime = value;
                OnPropertyChanged("StartTime");
            }
        }

        public DateTime EndTime
        {
            get { return _endTime; }
            set
            {
                if (Equals(_endTime, value)) return;
                _endTime = value;
                OnPropertyChanged("EndTime");
            }
        }

        public bool IsRetryVisible
        {
            get { return _isRetryVisible; }
            set
            {
                if (Equals(_isRetryVisible, value)) return;
                _isRetryVisible = value;
                OnPropertyChanged("IsRetryVisible");
            }
        }

        /// <summary>
        /// Gets/sets a value that indicates whether all the items have been selected or not (or null to show that some have been selected).
        /// </summary>
        public bool? AllSelected
        {
            get { return _allSelected; }
            set
            {
                if (Equals(_allSelected, value)) return;
                _allSelected = value;
                OnPropertyChanged("AllSelected");
            }
        }

        #endregion

        #region Binding Command Implementations

        /// <summary>
        /// Determines whether the user has selected any data to download and closes the view if they have.  If they have not selected any data, they are alerted.
        /// </summary>
        private void Close()
        {
            //If no devices are selected, return.
            if (!CloudDevices.Any(a => a.IsSelected && a.Readings > 0))
            {
                // Closing needs at least one device that is both selected and has a positive
                // reading count, so selecting only devices with zero readings still shows this
                // message and keeps the view open.
                ViewService.ShowMessage(Resources.NoDataSelectedMessage, Resources.NoDataSelectedTitle);
                return;
            }

            ViewService.Close(true);
        }

        /// <summary>
        /// Gets summaries of the data up in the cloud.
        /// </summary>
        private void GetSummaries()
        {
            _lastAction = GetSummaries;

            CloudResult result = CloudResult.Success;
            IEnumerable<DownloadableDataSeries> summaries = null;
            DateTime earliestTime;
            DateTime latestTime;
            List<CloudDeviceVM> deviceVMs = new List<CloudDeviceVM>();

            latestTime = DateTime.UtcNow;
            earliestTime = latestTime.AddDays(-7);

            Status = Resources.LoadingEllipsis;
            IsDataLoaded = false;
            // Observers are unregistered before the list is cleared so the old device VMs stop
            // calling UpdateAllSelected.
            foreach (CloudDeviceVM oldVM in CloudDevices)
            {
                DisposeVM(oldVM);
            }
            CloudDevices.Clear();

            Task.Factory.StartNew(() =>
            {
                // result, summaries and the time locals are written here on the worker and read by
                // the continuation, which runs only after this task has ended.
                result = CloudManager.Manager.GetDataDownloadSummary(out summaries);

                if (result.IsSuccess())
                {
                    if (summaries != null && summaries.Any())
                    {
                        earliestTime = summaries.Min(a => a.OldestTimestamp);
                        latestTime = summaries.Max(a => a.NewestTimestamp);

                        //Group by serial number to find all the unique devices in the cloud and the most recent configuration of each.
                        foreach (var summaryGroup in summaries.GroupBy(a => a.SerialNum))
                        {
                            //Find the one with the most recent NewestTimestamp.
                            DownloadableDataSeries newestConfig = summaryGroup.Aggregate((a, b) => a.NewestTimestamp > b.NewestTimestamp ? a : b);

                            // The Aggregate above keeps the entry with the later NewestTimestamp,
                            // and on a tie the later entry in the group; with timestamps T1 < T2
                            // it picks the T2 entry, whose model and config bytes build this
                            // virtual device.
                            Device tempDev = Device.CreateVirtualDevice(newestConfig.ModelBytes, newestConfig.ConfigBytes);

                            // Readings add up across every configuration stored for the serial;
                            // for example, entries of 120 and 30 give 150.
                            int expectedReadings = summaryGroup.Sum(a => a.NumReadings);

                            CloudDeviceVM vm = CreateVM(tempDev, expectedReadings);

                            deviceVMs.Add(vm);
                        }
                    }
                }
            }).ContinueWith(a =>
            {
                // On a fault or failed result, TaskSuccess has already set Status and shown retry;
                // the list stays empty and IsDataLoaded stays false.
                if (!TaskSuccess(a, result))
                {
                    return;
                }

                // No summaries is a success with nothing to show: Status says so and IsDataLoaded
                // stays false, so the gated commands remain disabled.
                if (summaries == null || !summaries.Any())
                {
                    Status = Resources.NoDataToDownload;
                    return;
                }

                foreach (CloudDeviceVM vm in deviceVMs)
                {
                    CloudDevices.Add(vm);
                }

                StartTime = earliestTime.ToLocalTime();
                EndTime = latestTime.ToLocalTime();

                // Marks the header as all selected without reading the devices' own IsSelected
                // values.
                AllSelected = true;
                IsDataLoaded = true;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Gets the number of readings from the cloud for each device VM in the list that is between the dates passed in.
        /// </summary>
        private void UpdateReadingCounts()
        {
            _lastAction = UpdateReadingCounts;

            var vmCopies = CloudDevices;
            CloudResult result = CloudResult.Success;
            // The pickers hold local time and are converted to UTC for the query, the reverse of
            // the ToLocalTime step in GetSummaries.
            DateTime startTime = StartTime.ToUniversalTime();
            DateTime endTime = EndTime.ToUniversalTime();

            Status = Resources.LoadingEllipsis;
            IsDataLoaded = false;

            Task.Factory.StartNew(() =>
            {
                foreach (var vm in vmCopies)
                {
                    int readingsCount;
                    result = CloudManager.Manager.GetDataDownloadCount(vm.SerialNumber, startTime, endTime, out readingsCount);

                    if (!result.IsSuccess())
                    {
                        // The first failing count ends the loop with result holding that failure.
                        // Devices already updated keep their new counts, and the rest keep their
                        // old ones.
                        return;
                    }

                    // Invoke blocks the worker until the UI thread has applied this device's
                    // count, so the updates land in list order.
                    ViewService.Parent.Dispatcher.Invoke((Action)(() => vm.UpdateReadings(readingsCount)));
                }
            }).ContinueWith(a =>
            {
                // The flag turns true only on success, so after a failure the gated commands stay
                // disabled until a retry succeeds.
                IsDataLoaded = TaskSuccess(a, result);
                // Makes WPF re-query CanExecute now rather than on the next input event, so the
                // buttons re-enable at once.
                System.Windows.Input.CommandManager.InvalidateRequerySuggested();
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Determines if the task was successful.  If it was not successful, the Status is updated to notify the user.
        /// </summary>
        private bool TaskSuccess(Task t, CloudResult result)
        {
            // The fault is checked first, so result is not consulted when the worker threw.
            if (t.IsFaulted)
            {
                Status = t.Exception.GetInnerMessage();
                IsRetryVisible = true;
                return false;
            }

            if (!result.IsSuccess())
            {
                Status = CloudRes.CannotConnect.AddCloudResultCode(result);
                IsRetryVisible = true;
                return false;
            }

            IsRetryVisible = false;
            return true;
        }

        private CloudDeviceVM CreateVM(Device device, int readings)
        {
            CloudDeviceVM vm = new CloudDeviceVM(device, readings);
            PropertyObserver<CloudDeviceVM> observer = new PropertyObserver<CloudDeviceVM>(vm);
            // Each change to this device's IsSelected recomputes the tri-state AllSelected.
            observer.RegisterHandler(a => a.IsSelected, _ => UpdateAllSelected());

            // Dictionary.Add throws if this VM is already a key.
            _vmObservers.Add(vm, observer);

            return vm;
        }

        private void DisposeVM(CloudDeviceVM vm)
        {
            PropertyObserver<CloudDeviceVM> observer;
            if (_vmObservers.TryGetValue(vm, out observer))
            {
                observer.UnregisterHandler(a => a.IsSelected);
            }
        }

        private void UpdateAllSelected()
        {
            // An empty list satisfies All, so with no devices AllSelected becomes true. A mix of
            // selected and unselected devices gives null, the indeterminate state.
            if (CloudDevices.All(a => a.IsSelected))
            {
                AllSelected = true;
            }
            else if (CloudDevices.All(a => !a.IsSelected))
            {
                AllSelected = false;
            }
            else
            {
                AllSelected = null;

            }
        }

        private void ToggleSelectAll()
        {
            // A null AllSelected counts as false, so from the mixed state this clears every
            // device. Each assignment fires that device's observer, which recomputes AllSelected.
            bool allSelected = AllSelected.GetValueOrDefault();

            foreach (var item in CloudDevices)
            {
                item.IsSelected = allSelected;
            }
        }

        private void RetryLastAction()
        {
            // Hidden first; if the rerun fails again, TaskSuccess shows it again.
            IsRetryVisible = false;

            if (_lastAction != null)
            {
                _lastAction();
            }
        }

        #endregion
    }
}
