/*
 * View model for a database dataset shown in previews. It exposes display-ready fields and the
 * image and name used as a drag preview. Dataset PropertyChanged events are re-raised under the
 * same property name. Every property is recomputed from the dataset on each read, so nothing is
 * cached except the shared preview icon.
 */
using VelleNix;
using LORRIRIA.Database;
using LORRIRIA.Helper_Classes;
using Dataset = LORRIRIA.Database.Dataset;
using LORRIRIA.Properties;
using System;
using System.ComponentModel;
using System.Windows.Media;
using MTCommon.Extensions;
using System.Windows.Media.Imaging;
using static VelleNix.Device;

namespace LORRIRIA.DirectoryClasses
{
    public class DatasetPreviewViewModel : MTCommon.NotifyPropertyChangedBase, IDragPreviewImage
    {
        Dataset _dataset;

        public DatasetPreviewViewModel(Dataset dataset, CommandsViewModel ChildCommands)
        {
            _dataset = dataset;
            // The dataset's event holds a reference to this view model, which keeps it alive as
            // long as the dataset is.
            _dataset.PropertyChanged += new PropertyChangedEventHandler(_dataset_PropertyChanged);
            CommandsVM = ChildCommands;
        }

        void _dataset_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The forwarded name is the dataset's own property name. View-model properties with
            // different names, such as Device_Name over User_DeviceID, are not notified by it.
            base.OnPropertyChanged(e.PropertyName);
        }

        CommandsViewModel _CommandsVM;
        public CommandsViewModel CommandsVM
        {
            get { return _CommandsVM; }
            private set { _CommandsVM = value; }
        }

        internal Dataset Dataset
        {
            get { return _dataset; }
        }

        public string Model { get { return _dataset.DeviceType; } }
        public string Device_Name { get { return _dataset.User_DeviceID; } }
        public string Last_Calibrated
        {
            get
            {
                // Last_Cal is stored in a UTC binary form. An Unspecified kind is marked as UTC so
                // the conversions below do not shift it.
                DateTime lastCal = _dataset.Last_Cal.FromUTCBinary();
                if (lastCal.Kind == DateTimeKind.Unspecified)
                {
                    lastCal = DateTime.SpecifyKind(lastCal, DateTimeKind.Utc);
                }

                // Any date at or before the epoch sentinel counts as never calibrated, not just an
                // exact match.
                if (lastCal.ToUniversalTime() <= VelleNix.Extensions.MTEPOCH)
                {
                    return Properties.Resources.Never;
                }
                else
                {
                    return lastCal.ToLocalTime().ToString(Helpers.GetShortDateFormat());
                }
            }
        }

        public Device.ReadingRateInfo ReadingRate { get { return new Device.ReadingRateInfo(_dataset.ReadingRate); } }
        public long Readings { get { return _dataset.Readings; } }
        public string Device_Serial { get { return _dataset.Serial; } }
        public DateTime Start_Time { get { return _dataset.StartTime.FromUTCBinary(); } }
        public DateTime DownloadTime
        {
            get
            {
                // A missing download time yields the MinValueUTC sentinel. Otherwise the stored
                // binary value is decoded and converted to local time.
                if (!_dataset.DownloadTime.HasValue) { return MTCommon.Extensions.DateTimeExtensions.MinValueUTC; }
                return DateTime.FromBinary(_dataset.DownloadTime.Value).ToLocalTime();
            }
        }

        public long Triggers { get { return _dataset.Triggers; } }

        /// <summary>
        /// The checks run in order: Today, then Yesterday, then a weekday of the current week, then
        /// LastWeek, then Older. For example, with Start_Time on day 40 of this year and now on day
        /// 41, the result is Yesterday. The Yesterday test requires the same year, so a start on
        /// the last day of the previous year falls through to the week checks. Start_Time is
        /// decoded again on each access.
        /// </summary>
        public DatasetRelativeDate RelativeDate
        {
            get
            {
                var now = DateTime.Now;
                if (now.Year == Start_Time.Year)
                {
                    if (now.DayOfYear == Start_Time.DayOfYear)
                    {
                        return DatasetRelativeDate.Today;
                    }
                }

                if (now.Year == Start_Time.Year)
                {
                    if (now.DayOfYear == Start_Time.DayOfYear + 1)
                    {
                        return DatasetRelativeDate.Yesterday;
                    }
                }

                if (Start_Time.IsDuringThisWeek())
                {
                    // The DayOfWeek number is cast directly, so Monday (1) becomes whichever
                    // DatasetRelativeDate member has the value 1.
                    return (DatasetRelativeDate)Start_Time.DayOfWeek;
                }

                if (Start_Time.IsDuringLastWeek())
                {
                    return DatasetRelativeDate.LastWeek;
                }
                return DatasetRelativeDate.Older;
            }
        }

        public bool IsRealTime { get { return _dataset.IsRealtime; } }


        /// <summary>
        /// The icon is static, so it is created once on first use and shared by all instances.
        /// </summary>
        static ImageSource _previewImage;
        public ImageSource PreviewImage
        {
            get
            {
                if (_previewImage == null)
                {
                    _previewImage = new BitmapImage(new Uri("/Resources/time-delay-icon/time-delay_icon&16.png", UriKind.Relative));
                }
                return _previewImage;
            }
        }

        /// <summary>
        /// The drag preview shows the device name.
        /// </summary>
        public string PreviewName
        {
            get { return Device_Name; }
        }
    }
}
