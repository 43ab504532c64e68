using System;
using System.ComponentModel;
using System.Data.EntityClient;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;
namespace LORRIRIA.Database
{
    #region Contexts
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    public partial class MTDBEntities : ObjectContext
    {
        public MTDBEntities(string connectionString) : base(connectionString, "MTDBEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }

    	private ObjectSet<Collection> _Collections;
    
        /// <summary>
        /// There are no comments for Collections in the schema.
        /// </summary>
        public ObjectSet<Collection> Collections
        {
            get
            {
                if ((_Collections == null))
                {
                    _Collections = base.CreateObjectSet<Collection>("Collections");
                }
                return _Collections;
            }
        }
    	private ObjectSet<DatasetViewState> _DatasetViewStates;
    
        /// <summary>
        /// There are no comments for DatasetViewStates in the schema.
        /// </summary>
        public ObjectSet<DatasetViewState> DatasetViewStates
        {
            get
            {
                if ((_DatasetViewStates == null))
                {
                    _DatasetViewStates = base.CreateObjectSet<DatasetViewState>("DatasetViewStates");
                }
                return _DatasetViewStates;
            }
        }
    	private ObjectSet<Report> _Reports;
    
        /// <summary>
        /// There are no comments for Reports in the schema.
        /// </summary>
        public ObjectSet<Report> Reports
        {
            get
            {
                if ((_Reports == null))
                {
                    _Reports = base.CreateObjectSet<Report>("Reports");
                }
                return _Reports;
            }
        }
    	private ObjectSet<Directory> _Directories;
    
        /// <summary>
        /// There are no comments for Directories in the schema.
        /// </summary>
        public ObjectSet<Directory> Directories
        {
            get
            {
                if ((_Directories == null))
                {
                    _Directories = base.CreateObjectSet<Directory>("Directories");
                }
                return _Directories;
            }
        }
    	private ObjectSet<Channel> _Channels;
    
        /// <summary>
        /// There are no comments for Channels in the schema.
        /// </summary>
        public ObjectSet<Channel> Channels
        {
            get
            {
                if ((_Channels == null))
                {
                    _Channels = base.CreateObjectSet<Channel>("Channels");
                }
                return _Channels;
            }
        }
    	private ObjectSet<Dataset> _Datasets;
    
        /// <summary>
        /// There are no comments for Datasets in the schema.
        /// </summary>
        public ObjectSet<Dataset> Datasets
        {
            get
            {
                if ((_Datasets == null))
                {
                    _Datasets = base.CreateObjectSet<Dataset>("Datasets");
                }
                return _Datasets;
            }
        }
    	private ObjectSet<RealTimePoint> _RealTimePoints;
    
        /// <summary>
        /// There are no comments for RealTimePoints in the schema.
        /// </summary>
        public ObjectSet<RealTimePoint> RealTimePoints
        {
            get
            {
                if ((_RealTimePoints == null))
                {
                    _RealTimePoints = base.CreateObjectSet<RealTimePoint>("RealTimePoints");
                }
                return _RealTimePoints;
            }
        }
    	private ObjectSet<Annotation> _Annotations;
    
        /// <summary>
        /// There are no comments for Annotations in the schema.
        /// </summary>
        public ObjectSet<Annotation> Annotations
        {
            get
            {
                if ((_Annotations == null))
                {
                    _Annotations = base.CreateObjectSet<Annotation>("Annotations");
                }
                return _Annotations;
            }
        }
    	private ObjectSet<Dataset_Data> _Dataset_Data;
    
        /// <summary>
        /// There are no comments for Dataset_Data in the schema.
        /// </summary>
        public ObjectSet<Dataset_Data> Dataset_Data
        {
            get
            {
                if ((_Dataset_Data == null))
                {
                    _Dataset_Data = base.CreateObjectSet<Dataset_Data>("Dataset_Data");
                }
                return _Dataset_Data;
            }
        }
    	private ObjectSet<Report_Data> _Report_Data;
    
        /// <summary>
        /// There are no comments for Report_Data in the schema.
        /// </summary>
        public ObjectSet<Report_Data> Report_Data
        {
            get
            {
                if ((_Report_Data == null))
                {
                    _Report_Data = base.CreateObjectSet<Report_Data>("Report_Data");
                }
                return _Report_Data;
            }
        }
    	private ObjectSet<Property> _Properties;
    
        /// <summary>
        /// There are no comments for Properties in the schema.
        /// </summary>
        public ObjectSet<Property> Properties
        {
            get
            {
                if ((_Properties == null))
                {
                    _Properties = base.CreateObjectSet<Property>("Properties");
                }
                return _Properties;
            }
        }

        /// <summary>
        /// There are no comments for Collections in the schema.
        /// </summary>
        public void AddToCollections(Collection collection)
        {
            base.AddObject("Collections", collection);
        }

        /// <summary>
        /// There are no comments for DatasetViewStates in the schema.
        /// </summary>
        public void AddToDatasetViewStates(DatasetViewState datasetViewState)
        {
            base.AddObject("DatasetViewStates", datasetViewState);
        }

        /// <summary>
        /// There are no comments for Reports in the schema.
        /// </summary>
        public void AddToReports(Report report)
        {
            base.AddObject("Reports", report);
        }

        /// <summary>
        /// There are no comments for Directories in the schema.
        /// </summary>
        public void AddToDirectories(Directory directory)
        {
            base.AddObject("Directories", directory);
        }

        /// <summary>
        /// There are no comments for Channels in the schema.
        /// </summary>
        public void AddToChannels(Channel channel)
        {
            base.AddObject("Channels", channel);
        }

        /// <summary>
        /// There are no comments for Datasets in the schema.
        /// </summary>
        public void AddToDatasets(Dataset dataset)
        {
            base.AddObject("Datasets", dataset);
        }

        /// <summary>
        /// There are no comments for RealTimePoints in the schema.
        /// </summary>
        public void AddToRealTimePoints(RealTimePoint realTimePoint)
        {
            base.AddObject("RealTimePoints", realTimePoint);
        }

        /// <summary>
        /// There are no comments for Annotations in the schema.
        /// </summary>
        public void AddToAnnotations(Annotation annotation)
        {
            base.AddObject("Annotations", annotation);
        }

        /// <summary>
        /// There are no comments for Dataset_Data in the schema.
        /// </summary>
        public void AddToDataset_Data(Dataset_Data dataset_Data)
        {
            base.AddObject("Dataset_Data", dataset_Data);
        }

        /// <summary>
        /// There are no comments for Report_Data in the schema.
        /// </summary>
        public void AddToReport_Data(Report_Data report_Data)
        {
            base.AddObject("Report_Data", report_Data);
        }

        /// <summary>
        /// There are no comments for Properties in the schema.
        /// </summary>
        public void AddToProperties(Property property)
        {
            base.AddObject("Properties", property);
        }
    }

    #endregion
    #region Entities
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="Property")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class Property : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new Property object.
        /// </summary>
        /// <param name="propertyID">Initial value of the PropertyID property.</param>
        /// <param name="propertyName">Initial value of the PropertyName property.</param>
        /// <param name="propertyValue">Initial value of the PropertyValue property.</param>
        public static Property CreateProperty(global::System.Int64 propertyID, global::System.String propertyName, global::System.String propertyValue)
        {
            Property property = new Property();
            property.PropertyID = propertyID;
            property.PropertyName = propertyName;
            property.PropertyValue = propertyValue;
            return property;
        }

        #endregion

        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 PropertyID
        {
            get
            {
                return _PropertyID;
            }
            set
            {
                if (_PropertyID != value)
                {
                    this.ReportPropertyChanging("PropertyID");
                    this._PropertyID = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("PropertyID");
                }
            }
        }
        private global::System.Int64 _PropertyID;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String PropertyName
        {
            get
            {
                return _PropertyName;
            }
            set
            {
                this.ReportPropertyChanging("PropertyName");
                this._PropertyName = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("PropertyName");
            }
        }
        private global::System.String _PropertyName;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String PropertyValue
        {
            get
            {
                return _PropertyValue;
            }
            set
            {
                this.ReportPropertyChanging("PropertyValue");
                this._PropertyValue = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("PropertyValue");
            }
        }
        private global::System.String _PropertyValue;

        #endregion
    
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="RealTimePoint")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class RealTimePoint : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new RealTimePoint object.
        /// </summary>
        /// <param name="datasetID">Initial value of the DatasetID property.</param>
        /// <param name="pointID">Initial value of the PointID property.</param>
        /// <param name="data">Initial value of the Data property.</param>
        public static RealTimePoint CreateRealTimePoint(global::System.Int64 datasetID, global::System.Int64 pointID, global::System.Byte[] data)
        {
            RealTimePoint realTimePoint = new RealTimePoint();
            realTimePoint.DatasetID = datasetID;
            realTimePoint.PointID = pointID;
            realTimePoint.Data = data;
            return realTimePoint;
        }

        #endregion

        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 DatasetID
        {
            get
            {
                return _DatasetID;
            }
            set
            {
                if (_DatasetID != value)
                {
                    this.ReportPropertyChanging("DatasetID");
                    this._DatasetID = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("DatasetID");
                }
            }
        }
        private global::System.Int64 _DatasetID;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 PointID
        {
            get
            {
                return _PointID;
            }
            set
            {
                if (_PointID != value)
                {
                    this.ReportPropertyChanging("PointID");
                    this._PointID = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("PointID");
                }
            }
        }
        private global::System.Int64 _PointID;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Byte[] Data
        {
            get
            {
                return StructuralObject.GetValidValue(_Data);
            }
            set
            {
                if (!StructuralObject.BinaryEquals(_Data, value))
                {
                    this.ReportPropertyChanging("Data");
                    this._Data = StructuralObject.SetValidValue(value, false);
                    this.ReportPropertyChanged("Data");
                }
            }
        }
        private global::System.Byte[] _Data;

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_RealTimePoints_0", "Dataset")]
        public Dataset Dataset
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Dataset>("MTDBModel.FK_RealTimePoints_0", "Dataset").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Dataset>("MTDBModel.FK_RealTimePoints_0", "Dataset").Value = value;
            }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<Dataset> DatasetReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Dataset>("MTDBModel.FK_RealTimePoints_0", "Dataset");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Dataset>("MTDBModel.FK_RealTimePoints_0", "Dataset", value);
                }
            }
        }

        #endregion
    
    }

    #endregion
    
}
