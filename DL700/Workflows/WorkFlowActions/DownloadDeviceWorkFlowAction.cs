/*
 * Workflow action that downloads each device's data and imports it into a named database dataset
 * folder, writing audit trail entries. MultipleDeviceWorkFlowAction's parallel loop calls the
 * per-device Execute, so that method can run for several devices at once. Only DatabaseFolder is
 * persisted through GetObjectData and the private constructor, and only DatabaseFolder is copied
 * by Clone.
 */
using System;
using System.Runtime.Serialization;
using VelleNix;
using LORRIRIA.Database;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Security;
using LORRIRIA.UsageStatistics;

namespace LORRIRIA.Workflows.WorkFlowActions
{
    [Serializable]
    public partial class DownloadDeviceWorkFlowAction : MultipleDeviceWorkFlowAction, ISerializable
    {
        #region Private Members        

        private const string DatabaseFolderPropertyString = "DatabaseFolder";        

        private string _databaseFolder;

        #endregion

        #region Constructor

        public DownloadDeviceWorkFlowAction()
        {
        }

        /* NOTE: This method requires a constructor to be called by the Deserialization Engine after object is created as such.
         * The header can't be changed or refactored and no constructor as such cannot be defined.*/
        private DownloadDeviceWorkFlowAction(SerializationInfo info, StreamingContext context)
            : this()
        {
            var enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var entry = enumerator.Current;
                switch (entry.Name)
                {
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
                return WorkflowsRes.DownloadActionName;
            }
        }

        #endregion

        #region Public Properties                

        public string DatabaseFolder
        {
            get { return _databaseFolder; }
            set
            {
                if (Equals(_databaseFolder, value))
                    return;
                
                _databaseFolder = value;
                OnPropertyChanged(DatabaseFolderPropertyString);
            }
        }

        #endregion

        #region Overridden Methods

        protected override void Execute(Device d, WorkFlow workflow)
        {
            // The duplicate check runs before downloading, so data that is already imported is not
            // fetched again; the base loop wraps this error with its device.
            if (MTDB.CheckForDuplicateDataset(d))
                throw new ArgumentException(string.Format(Properties.WorkflowsRes.DataPreviouslyImportedFormat, d.SerialNumber, d.ID));

            // The device must be free before Download is called.
            d.WaitUntilNotBusy();
            VelleNix.Dataset dataset = d.Download();
            // When the folder cannot be resolved, the downloaded data is not counted, audited or
            // imported, and no error is raised.
            DSDirectory dir = MTDB.GetDatasetFolder(DatabaseFolder);
            if (dir != null)
            {
                // Order: usage statistics, then a download audit entry, then the import, then an
                // import audit entry; an import failure therefore leaves only the download entry.
                StatisticsManager.UsageStats.AppendDownloadStatistics(dataset);

                string formattedString = string.Format(AuditTrailRes.DownloadedDataFromDeviceFormat, d.SerialNumber, d.ID);
                Secure.WriteToAuditTrail(string.Format(AuditTrailRes.WorkflowPerformedActionFormat, workflow.Name, formattedString));

                MTDB.ImportDataset(dataset, dir);

                formattedString = string.Format(AuditTrailRes.ImportedDataForDeviceFormat, d.SerialNumber, d.ID);
                Secure.WriteToAuditTrail(string.Format(AuditTrailRes.WorkflowPerformedActionFormat, workflow.Name, formattedString));
            }
        }

        public override WorkFlowAction Clone()
        {
            var newAction = new DownloadDeviceWorkFlowAction();
            newAction.DatabaseFolder = DatabaseFolder;

            return newAction;
        }

        /// <summary>
        /// The base data is written first, followed by the single key the constructor reads.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(DatabaseFolderPropertyString, DatabaseFolder);            
        }

        #endregion
    }
}
