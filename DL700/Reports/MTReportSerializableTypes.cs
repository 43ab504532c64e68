using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Linq.Expressions;
using System.Printing;
using System.Windows;
using LORRIRIA.FileFormat;
using LORRIRIA.Database;
using MTCommon;
using LORRIRIA.DirectoryClasses;
using LORRIRIA.Helper_Classes;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// A class representing a collection of reports.
    /// </summary>
    [Serializable]
    public class MTReportCollection
        : NotifyPropertyChangedBase, ISerializable, IReportModifications
    {
        #region Fields
        /// <summary>
        /// Gets header for this collection of reports.
        /// </summary>
        private Report HeaderDB { get; set; }
        /// <summary>
        /// Gets the header for this collection of reports.
        /// </summary>
        private ReportFileDB HeaderFile
        {
            // Throws InvalidOperationException if no preview has the CollectionHeader type. It is
            // read only when HeaderDB is null.
            get
            {
                return _previews.First(a => (a.Type == ReportType.CollectionHeader));
            }
        }
 
        /// <summary>
        /// One entry per stored report. Each entry's ReportID is the key that GetReport passes to
        /// the helper.
        /// </summary>
        private ObservableCollection<ReportFileDB> _previews;
        private List<byte[]> _reportStreams = new List<byte[]>();
        /// <summary>
        /// The object that handles (de)serialization of the contained reports.
        /// </summary>
        protected ByteBinSerializerHelper _helper = new ByteBinSerializerHelper();
        private bool _modified = false;

        #endregion
        #region Public Properties
        /// <summary>
        /// Gets the ReportViewModel objects that correspond to previews for the reports contained in this object.
        /// </summary>
        public ObservableCollection<ReportFileDB> Previews { get { return _previews; } }

        /// <summary>
        /// Gets the name of the current collection.
        /// </summary>
        public string Name
        {
            get
            {
                // HeaderDB is set only by the directory constructor. A collection read from a
                // stream takes its name from the header preview instead.
                return HeaderDB == null
                    ? HeaderFile.Title // null indicates that we're using a file.
                    : HeaderDB.Title;
            }
        }

        /// <summary>
        /// Marks the collection as changed. Modified raises its notification only when the value
        /// actually flips.
        /// </summary>
        protected void UpdateLastUser()
        {
            Modified = true;
        }
       /// <summary>
        /// Gets or sets a value indicating whether this report collection has been modified since it was last saved.
       /// </summary>
        public bool Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                if (value != _modified)
                {
                    _modified = value;
                    OnPropertyChanged("Modified");
                }
            }
        }
        #endregion
        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="MTReportCollection"/> class.
        /// </summary>
        public MTReportCollection()
        {
            _previews = new ObservableCollection<ReportFileDB>();
            // When the helper saves a report, the whole collection is written to OldFileName and
            // then that report's preview is refreshed.
            _helper.ReportSaved += new EventHandler<LORRIRIA.Helper_Classes.ReportSavedEventArgs>(_helper_ReportSaved);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="MTReportCollection"/> class.
        /// </summary>
        /// <param name="directory">The RPTCollectionDirectory object to use to construct this report collection.</param>
        public MTReportCollection(RPTCollectionDirectory directory)
            : this()
        {
            _directory = directory;
            // The directory must contain a CollectionHeader report, or First throws
            // InvalidOperationException.
            HeaderDB = _directory.Reports.First(
                a => (a.Type == (int)ReportType.CollectionHeader)
                );
        }

        void _helper_ReportSaved(object sender, LORRIRIA.Helper_Classes.ReportSavedEventArgs e)
        {
            Console.WriteLine(sender + " sent report " + e.Report + ", title: " + e.Report.Title);
            // Throws ArgumentException if the collection has no file name yet. The preview is
            // refreshed only after the file is written.
            Save();
            // Throws InvalidOperationException if no preview's ReportID equals the report's
            // DatabaseKey.
            _previews.First(a => a.ReportID == e.Report.DatabaseKey)
                .Update(e.Report);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MTReportCollection"/> class in a file save context.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected MTReportCollection(SerializationInfo info, StreamingContext context)
        {
            // These keys must match the ones written in GetObjectData. The handler is attached
            // again because the field initializer's helper is replaced here.
            _helper = (ByteBinSerializerHelper)info.GetValue("_reports", 
                typeof(ByteBinSerializerHelper));
            _helper.ReportSaved += new EventHandler<LORRIRIA.Helper_Classes.ReportSavedEventArgs>(_helper_ReportSaved);


            // _directory and HeaderDB stay null on this path, so Name and GetObjectData take the
            // file branches.
            _previews = (ObservableCollection<ReportFileDB>)info.GetValue("_previews", 
                typeof(ObservableCollection<ReportFileDB>));
            List<MTReport> _reports = new List<MTReport>();
        }
        #endregion
        #region Construction
        /// <summary>
        /// Deserialize the given file to a report collection.
        /// </summary>
        /// <param name="inBytes"></param>
        /// <returns></returns>
        public static MTReportCollection Deserialize(byte[] inBytes)
        {
            return (MTReportCollection)SerializerHelper.DeserializeFromFile(inBytes);
        }
        /// <summary>
        /// Serialize this report collection to a byte array.
        /// </summary>
        /// <returns></returns>
        public byte[] Serialize()
        {
            return SerializerHelper.SerializeToFile(this);
        }
        /// <summary>
        /// Stores a report model into the current collection.
        /// </summary>
        /// <param name="model"></param>
        public virtual void AddReport(ReportDBPreviewViewModel model)
        {
            long key = _helper.StoreObject(model.GetReport());

            // The new preview's key is the current count, for example 0 for the first report
            // added.
            Previews.Add(ReportFileDB.Construct(model.Report, this, Previews.Count));
        }

        /// <summary>
        /// Fetches every report of the directory from the database into the helper. The previews
        /// are then rebuilt from the directory rows.
        /// </summary>
        private void BuildReportFromDB()
        {
            foreach (MTReport report
                in _directory.Reports.Select(a => DBTables.Report.Fetch(a.ReportID)))
            {
                // builds report models and stores them in byte-deposterous manner
                _helper.StoreObject(report);
            }

            int i = 0;
            // i++ runs while the collection enumerates the query, so the keys follow directory
            // order: 0, 1, 2, and so on.
            _previews = new ObservableCollection<ReportFileDB>(
                _directory.Reports.Select(a => ReportFileDB.Construct(a, this, i++)));
        }
        #endregion
        #region ISerializable Members
        /// <summary>
        /// Not written to the stream, so a deserialized collection never reloads from the database.
        /// </summary>
        [NonSerialized]
        protected RPTCollectionDirectory _directory;

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Only a database-backed collection gathers its report data at serialization time.
            if (_directory != null) //then get report data from the DB
                BuildReportFromDB();

            info.AddValue("_reports", _helper);
            info.AddValue("_previews", _previews);

            // Writing the collection counts as saving, so the pending-change flag is cleared.
            Modified = false;
        }

        #endregion

        #region Get and set

        public MTReport GetReport(ReportFileDB fromPreview)
        {
            return _helper.FetchReportByKey(fromPreview.ReportID);
        }
        #endregion

        #region Save

        /// <summary>
        /// The path of the last successful Save(fileName). It stays null until then.
        /// </summary>
        public string OldFileName { get; set; }
        
        public void Save()
        {
            Save(OldFileName);
        }
        /// <summary>
        /// Saves the current report to the specified file path.
        /// </summary>
        /// <param name="fileName"></param>
        public void Save(string fileName)
        {
            // Null, empty and whitespace-only names are rejected before anything is written.
            if (string.IsNullOrWhiteSpace(fileName))
                throw new ArgumentException(Properties.ExceptionsRes.InvalidFileName);

            FileFormat.MTFFCollectionReport file
                = new LORRIRIA.FileFormat.MTFFCollectionReport(this);

            file.Save(fileName);
            // Set only after file.Save returns, so a failed write keeps the previous path.
            OldFileName = fileName;
        }

        #endregion
    }
}
