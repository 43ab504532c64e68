/*
 * Offers the same preview members as ReportDBPreviewViewModel, but over a ReportFileDB entry. Most
 * properties read straight through to the entry: dates are already DateTime values, and series
 * count and signature come ready-made. The entry's PropertyChanged is relayed with Title mapped to
 * PreviewName and ModifiedUser to LastModifiedUser. GetReport passes the request on to the entry.
 */
using MTCommon;
using LORRIRIA.Reports;
using LORRIRIA.Security;
using System;

namespace LORRIRIA.DirectoryClasses
{
    public class ReportFilePreviewViewModel : NotifyPropertyChangedBase, IReportPreview, LORRIRIA.Helper_Classes.IDragPreviewImage
    {
        #region Fields
        private ReportFileDB _report;
        private static System.Windows.Media.ImageSource _previewImage;
        #endregion
        #region Constructor
        public ReportFilePreviewViewModel(ReportFileDB report)
        {
            _report = report;
            _report.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(_report_PropertyChanged);
        }
        /// <summary>
        /// Property names are matched as string literals, so renaming a ReportFileDB property
        /// silently turns it into a pass-through name.
        /// </summary>
        private void _report_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Title")
                OnPropertyChanged("PreviewName");
            else if (e.PropertyName == "Comment")
                OnPropertyChanged("Comment");
            else if (e.PropertyName == "ModifiedUser")
                OnPropertyChanged("LastModifiedUser");
            else
                OnPropertyChanged(e.PropertyName);
        }
        #endregion
        #region Properties
        internal ReportFileDB Report { get { return _report; } }
        public string Title { get { return _report.Title; } set { } } //needed for binding in nested xaml
        /// <summary>
        /// No conversion is needed here, unlike the database preview, which decodes UTC binary
        /// values.
        /// </summary>
        public DateTime CreatedDate { get { return _report.Created; } }
        public string CreationUser { get { return _report.CreateUser; } }
        public DateTime ModifiedDate { get { return _report.Modified; } }
        public string LastModifiedUser { get { return _report.ModifiedUser; } }
        public int SeriesCount { get { return _report.SeriesCount; } }
        public string Comment
        {
            get { return _report.Comment; }
            set
            {
                if (_report.Comment != value)
                {
                    _report.Comment = value;
                    OnPropertyChanged("Comment");
                }
            }
        }
        /// <summary>
        /// The type is shown with its plain ToString text.
        /// </summary>
        public string Type { get { return _report.Type.ToString(); } }
        public Signature SignedUser { get { return _report.SignedUser; } }
        /// <summary>
        /// Read from the entry on every call, with no local caching.
        /// </summary>
        public bool IsSigned { get { return _report.SignedUser != null; } }

        #endregion
        #region IReportPreview
        public System.Windows.Media.ImageSource PreviewImage
        {
            get
            {
                // One bitmap, created on first use and shared by every file preview.
                if (_previewImage == null)
                    _previewImage = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"/DL700;component/Resources/Report.png"));

                return _previewImage;
            }
        }
        public string PreviewName { get { return Title; } }
        public MTReport GetReport()
        {
            // Loading the full report is left to the ReportFileDB entry.
            return Report.GetReport();
        }

        #endregion
    }
}
