/*
 * Wraps a database Report row for display as a preview item, exposing its title, dates, users,
 * comment, type, signature and series count. It relays the row's PropertyChanged under the names
 * its own properties use, so bindings refresh the right members. The deserialized signature is
 * cached until the row's Signatures value changes. GetReport loads the full report from the
 * database by ID. The preview image is one static bitmap shared by every instance.
 */
using MTCommon.Extensions;
using LORRIRIA.Database;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports;
using LORRIRIA.Security;
using System;

namespace LORRIRIA.DirectoryClasses
{
    public class ReportDBPreviewViewModel : MTCommon.NotifyPropertyChangedBase, VelleNix.IHaveDatabaseKey, IReportPreview, LORRIRIA.Helper_Classes.IDragPreviewImage
    {
        #region Constants
        /// <summary>
        /// These match the names of the properties below and are used as their change-notification
        /// names.
        /// </summary>
        public const string CREATED_DATE = "CreatedDate";
        public const string CREATION_USER = "CreationUser";
        public const string LAST_MODIFIED_USER = "LastModifiedUser";
        public const string MODIFIED_DATE = "ModifiedDate";
        public const string SIGNED_USER = "SignedUser";
        #endregion
        #region Fields
        private Report _report;
        private Signature _signature;
        private static System.Windows.Media.ImageSource _previewImage;
        #endregion
        #region Constructor
        public ReportDBPreviewViewModel(Report report, CommandsViewModel childCommands)
        {
            _report = report;
            _report.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(_report_PropertyChanged);
            CommandsVM = childCommands;
        }
        /// <summary>
        /// A Title change is announced as PreviewName, and Modified as ModifiedDate. Names with no
        /// mapping are forwarded unchanged.
        /// </summary>
        private void _report_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Report.Title))
                OnPropertyChanged("PreviewName");
            else if (e.PropertyName == nameof(Report.Comment))
                OnPropertyChanged("Comment");
            else if (e.PropertyName == nameof(Report.Modified))
                OnPropertyChanged(MODIFIED_DATE);
            else if (e.PropertyName == nameof(Report.ModifiedUser))
                OnPropertyChanged(LAST_MODIFIED_USER);
            else if (e.PropertyName == nameof(Report.Signatures))
            {
                // Dropping the cache makes the next SignedUser read deserialize the new Signatures
                // value.
                _signature = null; //clear cached value
                OnPropertyChanged("IsSigned");
                OnPropertyChanged(SIGNED_USER);
            }
            else
                OnPropertyChanged(e.PropertyName);
        }
        #endregion
        #region Properties
        public CommandsViewModel CommandsVM { get; private set; }
        internal Report Report { get { return _report; } }
        public string Title { get { return _report.Title; } set { } } //needed for binding in nested xaml
        /// <summary>
        /// Created and Modified are stored as UTC binary values and converted through FromUTCBinary
        /// on each read.
        /// </summary>
        public DateTime CreatedDate { get { return MTCommon.Extensions.DateTimeExtensions.FromUTCBinary(_report.Created); } }
        public string CreationUser { get { return _report.CreateUser; } }
        public DateTime ModifiedDate { get { return MTCommon.Extensions.DateTimeExtensions.FromUTCBinary(_report.Modified); } }
        public string LastModifiedUser { get { return _report.ModifiedUser; } }
        public int SeriesCount
        {
            get
            {
                // Every read loads the dataset view states from the database before counting them.
                MTDB.LoadDatasetViewStates(_report);
                return _report.Collection.DatasetViewStates.Count;
            }
        }
        public string Comment
        {
            get
            {
                return ((Report)_report).Comment;
            }
            set
            {
                if (((Report)_report).Comment != value)
                {
                    ((Report)_report).Comment = value;
                    OnPropertyChanged("Comment");
                }
            }
        }
        /// <summary>
        /// The stored int is cast to ReportType and shown through its GetDescription text.
        /// </summary>
        public string Type { get { return ((ReportType)_report.Type).GetDescription(); } }
        public bool IsSigned
        {
            // Goes through SignedUser, so the first call may deserialize the signature.
            get { return SignedUser != null; }
        }

        public Signature SignedUser
        {
            get
            {
                // A null Signatures value is not cached, so each call checks the row again until a
                // signature exists.
                if (_signature == null)
                {
                    if (_report.Signatures == null)
                        return null;


                    _signature = LORRIRIA.Security.Signature.Deserialize(_report.Signatures);
                }

                return _signature;
            }
        }

        public long DatabaseKey 
        { 
            get { return _report.ReportID; }
            // The key is the row's ReportID and cannot be reassigned.
            set { throw new NotSupportedException(); }
        }

        #endregion
        #region IReportPreview
        public System.Windows.Media.ImageSource PreviewImage
        {
            get
            {
                // Created on first request and then shared by all instances.
                if (_previewImage == null)
                    _previewImage = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"/DL700;component/Resources/Report.png"));

                return _previewImage;
            }
        }
        public string PreviewName { get { return Title; } }
        public MTReport GetReport()
        {
            // Fetches the report from DBTables.Report by ReportID on each call instead of
            // returning the held row.
            return DBTables.Report.Fetch(Report.ReportID);
        }
        #endregion
    }
}
