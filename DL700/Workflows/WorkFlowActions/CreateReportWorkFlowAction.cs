/*
 * Turns the downloaded datasets of a workflow run's devices into graph, data table and statistics
 * reports, and saves them to a database report folder, to a file folder, or to both. Two flag
 * fields hold the chosen report types and save locations and back the bool properties. Each setter
 * rebuilds the localized Description. GetObjectData writes the flags and the two paths under fixed
 * keys, and the private constructor reads them back. Execute loads one dataset per device and
 * throws if any is missing. It then builds, saves and disposes the reports in a task on the UI
 * factory and blocks until that task finishes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using WPFLocalizeExtension.Engine;
using VelleNix;
using LORRIRIA.Database;
using LORRIRIA.FileFormat;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Graph;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Reports.Statistics;
using LORRIRIA.Security;
using Dataset = VelleNix.Dataset;

namespace LORRIRIA.Workflows.WorkFlowActions
{
    [Serializable]
    public partial class CreateReportWorkFlowAction : WorkFlowAction
    {
        #region Private Members

        /// <summary>
        /// These key names are shared by GetObjectData and the deserializing constructor, so data
        /// stored under one name is only read back under the same name; the FilePath and
        /// DatabaseFolder keys also serve as property-change names.
        /// </summary>
        private const string SaveLocationsPropertyString = "SaveLocations";
        private const string ReportTypesPropertyString = "ReportTypes";

        private const string FilePathPropertyString = "FilePath";
        private const string DatabaseFolderPropertyString = "DatabaseFolder";

        /// <summary>
        /// Bit flags: None in either field makes IsValid false and makes UpdateDescription use the
        /// invalid-action text.
        /// </summary>
        private ReportCreationTypes _reportCreationTypes;
        private ReportSaveLocations _reportSaveLocations;

        private string _description;
        private string _filePath;
        private string _databaseFolder;

        #endregion

        #region Constructor

        public CreateReportWorkFlowAction()
        {
        }

        /* NOTE: This method requires a constructor to be called by the Deserialization Engine after object is created as such.
         * The header can't be changed or refactored and no constructor as such cannot be defined.*/
        private CreateReportWorkFlowAction(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Walking the stored entries instead of asking for each key means an absent key is
            // skipped rather than throwing, and its field keeps its default; the flags go straight
            // into fields, while the two paths go through their setters, which also refresh
            // Description and raise PropertyChanged.
            var enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var entry = enumerator.Current;
                switch (entry.Name)
                {
                    case SaveLocationsPropertyString:
                        _reportSaveLocations = (ReportSaveLocations)info.GetValue(entry.Name, typeof(ReportSaveLocations));
                        break;
                    case ReportTypesPropertyString:
                        _reportCreationTypes = (ReportCreationTypes)info.GetValue(entry.Name, typeof(ReportCreationTypes));
                        break;
                    case FilePathPropertyString:
                        FilePath = info.GetString(entry.Name);
                        break;
                    case DatabaseFolderPropertyString:
                        DatabaseFolder = info.GetString(entry.Name);
                        break;
                }                
            }
        }

        #endregion

        #region Overridden Properties

        public override string Name
        {
            get
            {
                return Properties.WorkflowsRes.ReportsActionName;
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The getter builds the text lazily while it is still blank; for a new action with no
        /// flags set, this yields the invalid-action text.
        /// </summary>
        public string Description
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_description))
                {
                    UpdateDescription();
                }
                return _description;
            }

            private set
            {
                // The equality check stops the setter from raising PropertyChanged when the text
                // is unchanged.
                if (Equals(_description, value))
                    return;
                
                _description = value;
                OnPropertyChanged("Description");
            }
        }

        public bool SaveToFile
        {
            // Each bool property maps to one flag bit; the setter stores the result of SetFlag for
            // that bit and then rebuilds Description, so toggling any option updates the text.
            get { return (_reportSaveLocations & ReportSaveLocations.File) == ReportSaveLocations.File; }
            set
            {
                _reportSaveLocations = _reportSaveLocations.SetFlag(ReportSaveLocations.File, value);
                UpdateDescription();
                OnPropertyChanged("SaveToFile");
            }
        }

        public bool SaveToDatabase
        {
            get { return (_reportSaveLocations & ReportSaveLocations.Database) == ReportSaveLocations.Database; }
            set
            {
                _reportSaveLocations = _reportSaveLocations.SetFlag(ReportSaveLocations.Database, value);
                UpdateDescription();
                OnPropertyChanged("SaveToDatabase");
            }
        }

        public bool CreateGraph
        {
            get { return (_reportCreationTypes & ReportCreationTypes.Graph) == ReportCreationTypes.Graph; }
            set
            {
                _reportCreationTypes = _reportCreationTypes.SetFlag(ReportCreationTypes.Graph, value);
                UpdateDescription();
                OnPropertyChanged("CreateGraph");
            }
        }

        /// <summary>
        /// The data table option is backed by the Grid bit.
        /// </summary>
        public bool CreateDataTable
        {
            get { return (_reportCreationTypes & ReportCreationTypes.Grid) == ReportCreationTypes.Grid; }
            set
            {
                _reportCreationTypes = _reportCreationTypes.SetFlag(ReportCreationTypes.Grid, value);
                UpdateDescription();
                OnPropertyChanged("CreateDataTable");
            }
        }

        public bool CreateStatistics
        {
            get { return (_reportCreationTypes & ReportCreationTypes.Statistics) == ReportCreationTypes.Statistics; }
            set
            {
                _reportCreationTypes = _reportCreationTypes.SetFlag(ReportCreationTypes.Statistics, value);
                UpdateDescription();
                OnPropertyChanged("CreateStatistics");
            }
        }

        public string FilePath
        {
            get { return _filePath; }
            set
            {
                if (Equals(_filePath, value))
                    return;
                
                _filePath = value;
                UpdateDescription();
                OnPropertyChanged(FilePathPropertyString);
            }
        }

        public string DatabaseFolder
        {
            get { return _databaseFolder; }
            set
            {
                if (Equals(_databaseFolder, value))
                    return;
                
                _databaseFolder = value;
                UpdateDescription();
                OnPropertyChanged(DatabaseFolderPropertyString);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Example: Graph and Statistics saved to Database only gives two words, which are joined
        /// with the culture's list separator plus a space (", " under a culture whose separator is
        /// ","), and the result fills {0} of the database format string.
        /// </summary>
        private void UpdateDescription()
        {
            if (_reportCreationTypes == ReportCreationTypes.None || _reportSaveLocations == ReportSaveLocations.None)
            {
                Description = Properties.WorkflowsRes.ReportsActionInvalidDesc;
                return;
            }

            var typeStrings = new List<string>();

            if ((_reportCreationTypes & ReportCreationTypes.Graph) == ReportCreationTypes.Graph)
                typeStrings.Add(Properties.WorkflowsRes.GraphLowercase);
            if ((_reportCreationTypes & ReportCreationTypes.Grid) == ReportCreationTypes.Grid)
                typeStrings.Add(Properties.WorkflowsRes.DataTableLowercase);
            if ((_reportCreationTypes & ReportCreationTypes.Statistics) == ReportCreationTypes.Statistics)
                typeStrings.Add(Properties.WorkflowsRes.StatisticsViewLowercase);

            string typeString = string.Join(LocalizeDictionary.Instance.Culture.TextInfo.ListSeparator + " ", typeStrings);

            string formatString = string.Empty;

            switch (_reportSaveLocations)
            {
                case ReportSaveLocations.Database:
                    formatString = Properties.WorkflowsRes.ReportsActionSaveDBFormat;
                    break;
                case ReportSaveLocations.File:
                    formatString = Properties.WorkflowsRes.ReportsActionSaveFileFormat;
                    break;
                case ReportSaveLocations.Database | ReportSaveLocations.File:
                    formatString = Properties.WorkflowsRes.ReportsActionSaveDBAndFileFormat;
                    break;
            }

            Description = string.Format(formatString, typeString);
        }

        public override bool IsValid()
        {
            // Needs at least one bit in each flag field; a file destination also needs a non-blank
            // FilePath, but DatabaseFolder is not checked here.
            bool isValid = _reportSaveLocations > 0 && _reportCreationTypes > 0;

            if (SaveToFile)
                isValid &= !string.IsNullOrWhiteSpace(FilePath);

            return isValid;
        }

        /// <summary>
        /// The copy is built through the public setters, so its Description is rebuilt rather than
        /// copied.
        /// </summary>
        public override WorkFlowAction Clone()
        {
            var newAction = new CreateReportWorkFlowAction();
            newAction.SaveToFile = SaveToFile;
            newAction.SaveToDatabase = SaveToDatabase;
            newAction.CreateGraph = CreateGraph;
            newAction.CreateDataTable = CreateDataTable;
            newAction.CreateStatistics = CreateStatistics;
            newAction.DatabaseFolder = DatabaseFolder;
            newAction.FilePath = FilePath;
            return newAction;
        }

        /// <summary>
        /// Base data is written first, then the same four keys the deserializing constructor looks
        /// for.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(SaveLocationsPropertyString, _reportSaveLocations); 
            info.AddValue(ReportTypesPropertyString, _reportCreationTypes);  
            info.AddValue(FilePathPropertyString, FilePath);  
            info.AddValue(DatabaseFolderPropertyString, DatabaseFolder);            
        }

        public override void Execute(WorkFlowExecutionResult result)
        {                                                            
            // Datasets keep the order of DistinctDevices; the first one seeds every report and the
            // others are added later.
            List<Dataset> datasets = new List<Dataset>();
            List<Device> missingDatasets = new List<Device>(); //to keep track of datasets not in database
            foreach (Device d in result.DistinctDevices)
            {
                Dataset dataset = MTDB.GetDownloadedDataFromDevice(d);
                if (dataset != null)
                    datasets.Add(dataset);
                else
                    missingDatasets.Add(d);
            }
            // The throw happens before any report exists and lists every device without a stored
            // dataset, so nothing is saved when even one is missing.
            if (missingDatasets.Count > 0)
                throw new DeviceWorkflowException(Properties.WorkflowsRes.UnableToFindDataset, missingDatasets);

            string workflowName = result.WorkFlow.Name;
            List<MTReport> reports = new List<MTReport>();
            // This may be null, in which case the database save below is skipped without an error.
            RPTDirectory dir = MTDB.GetReportFolder(DatabaseFolder);

            // Report objects are built on the UI factory, and Wait blocks the caller until they
            // are saved and disposed; an exception inside the lambda comes out of Wait wrapped in
            // an AggregateException.
            UITaskFactoryHelper.UIFactory.StartNew(() =>
            {
                //change the naming method for the workflow (special case when using device collection name)
                int graphTitleNamingMethod = Properties.Settings.Default.GraphTitleNamingMethod;
                // A setting of 1 is switched to 2 while the reports are built; the value read here
                // is written back after the statistics step.
                if (graphTitleNamingMethod == 1)
                    Properties.Settings.Default.GraphTitleNamingMethod = 2; // graph title is same as dataset title

                //create MTGraph                
                MTReport mtGraph = null;
                // The first report created, in the order graph, data table, statistics, becomes
                // the one held in mtGraph, and the later types are built from it instead of from a
                // dataset.
                if (CreateGraph)
                {
                    mtGraph = new MTGraph(datasets.First());
                    Secure.WriteToAuditTrail(string.Format(Properties.AuditTrailRes.WorkflowPerformedActionFormat, workflowName, Properties.AuditTrailRes.GeneratedNewGraph));
                    reports.Add(mtGraph);
                }

                //check for grid                
                if (CreateDataTable)
                {
                    // With a graph present, the data table is built from the graph and mtGraph
                    // stays the graph; otherwise the new data table takes over as mtGraph.
                    if (mtGraph != null) //use the dataset of the MTGraph                    
                    {
                        reports.Add(new MTGrid(mtGraph));
                        Secure.WriteToAuditTrail(string.Format(Properties.AuditTrailRes.WorkflowPerformedActionFormat, workflowName, string.Format(Properties.AuditTrailRes.GeneratedNewDataTableFromReportFormat, mtGraph.Title)));
                    }
                    else  //generate the dataset                                            
                    {
                        mtGraph = new MTGrid(datasets.First());
                        Secure.WriteToAuditTrail(string.Format(Properties.AuditTrailRes.WorkflowPerformedActionFormat, workflowName, Properties.AuditTrailRes.GeneratedNewDataTable));
                        reports.Add(mtGraph);
                    }
                }

                //check for statistics
                if (CreateStatistics)
                {
                    // Same rule as the data table: built from whichever report is already in
                    // mtGraph, or it becomes mtGraph itself when it is the only type chosen.
                    if (mtGraph != null) //use the dataset of the MTGraph                    
                    {
                        reports.Add(new MTStatisticsView(mtGraph));
                        Secure.WriteToAuditTrail(string.Format(Properties.AuditTrailRes.WorkflowPerformedActionFormat, workflowName, string.Format(Properties.AuditTrailRes.GeneratedNewStatisticsViewFromReportFormat, mtGraph.Title)));
                    }
                    else  //generate the dataset                                            
                    {
                        mtGraph = new MTStatisticsView(datasets.First());
                        Secure.WriteToAuditTrail(string.Format(Properties.AuditTrailRes.WorkflowPerformedActionFormat, workflowName, Properties.AuditTrailRes.GeneratedNewStatisticsView));
                        reports.Add(mtGraph);
                    }
                }

                //set the naming method back to normal
                Properties.Settings.Default.GraphTitleNamingMethod = graphTitleNamingMethod;

                // Add datasets if more than one dataset
                foreach (Dataset dataset in datasets.Skip(1))
                {
                    // The second and later datasets are added only to the report held in mtGraph.
                    mtGraph.AddDataset(dataset);
                }

                foreach (MTGraph graph in reports.OfType<MTGraph>())
                {
                    // Zooming runs after every dataset has been added, so the range covers all of
                    // them.
                    graph.ZoomAll();
                }

                //save report to database
                if (SaveToDatabase && dir != null)
                {
                    foreach (var report in reports)
                    {
                        report.Save(SaveDestination.Database, dir);
                        Secure.WriteToAuditTrail(string.Format(string.Format(Properties.AuditTrailRes.WorkflowPerformedActionFormat, workflowName, Properties.AuditTrailRes.SavedReportToDBFormat), report.Title));
                    }
                }

                //save report to filesystem
                if (SaveToFile)
                {
                    // File names follow "<download time of first dataset>_<workflow name>_<report
                    // word>" plus the lower-cased extension, placed in FilePath; each type is
                    // created at most once per run, so the names within a run differ.
                    var timestampString = string.Format("{0}_{1}", datasets.First().DownloadTime.ToDTFileSystemString(), workflowName);
                    const string formatString = "{0}_{1}";
                    string baseFilePath = FilePath;

                    foreach (var report in reports)
                    {
                        string reportName = string.Empty;
                        switch (report.Type)
                        {
                            case ReportType.Graph:
                                reportName = Properties.WorkflowsRes.GraphCapitalLetter;
                                break;
                            case ReportType.Grid:
                                reportName = Properties.WorkflowsRes.DataTableCapitalLetter;
                                break;
                            case ReportType.Statistics:
                                reportName = Properties.WorkflowsRes.StatisticsViewCapitalLetter;
                                break;
                        }
                        // A report whose type matches none of the three cases gets no name and is
                        // not written to file.
                        if (!string.IsNullOrWhiteSpace(reportName))
                        {
                            string fileName = string.Format(formatString, timestampString, reportName);
                            string filePath = Path.Combine(baseFilePath, fileName) + VelleNixFileFormat.Extension.ToLower();
                            report.Save(filePath);
                            string formattedString = string.Format(Properties.AuditTrailRes.SavedReportToFileFormat, report.Title, filePath);
                            Secure.WriteToAuditTrail(string.Format(Properties.AuditTrailRes.WorkflowPerformedActionFormat, workflowName, formattedString));
                        }
                    }
                }

                // Reports are disposed only after both save steps, and none are kept or returned.
                foreach (var report in reports)
                {                    
                    report.Dispose();
                }
            }).Wait();
        }

        #endregion
    }
}
