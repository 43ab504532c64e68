namespace LORRIRIA.Database
{
    using System;
    using System.ComponentModel;
    using System.Data.EntityClient;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// There are no comments for Report in the schema.
    /// </summary>
    /// <KeyProperties>
    /// ReportID
    /// </KeyProperties>
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="Report")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class Report : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new Report object.
        /// </summary>
        /// <param name="reportID">Initial value of the ReportID property.</param>
        /// <param name="collectionID">Initial value of the CollectionID property.</param>
        /// <param name="comment">Initial value of the Comment property.</param>
        /// <param name="created">Initial value of the Created property.</param>
        /// <param name="modified">Initial value of the Modified property.</param>
        /// <param name="createUser">Initial value of the CreateUser property.</param>
        /// <param name="modifiedUser">Initial value of the ModifiedUser property.</param>
        /// <param name="title">Initial value of the Title property.</param>
        /// <param name="directoryID">Initial value of the DirectoryID property.</param>
        /// <param name="type">Initial value of the Type property.</param>
        /// <param name="dataID">Initial value of the DataID property.</param>
        public static Report CreateReport(global::System.Int64 reportID, global::System.Int64 collectionID, global::System.String comment, global::System.Int64 created, global::System.Int64 modified, global::System.String createUser, global::System.String modifiedUser, global::System.String title, global::System.Int64 directoryID, global::System.Int64 type, global::System.Int64 dataID)
        {
            Report report = new Report();
            report.ReportID = reportID;
            report.CollectionID = collectionID;
            report.Comment = comment;
            report.Created = created;
            report.Modified = modified;
            report.CreateUser = createUser;
            report.ModifiedUser = modifiedUser;
            report.Title = title;
            report.DirectoryID = directoryID;
            report.Type = type;
            report.DataID = dataID;
            return report;
        }

        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// There are no comments for Property ReportID in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 ReportID
        {
            get
            {
                return _ReportID;
            }
            set
            {
                if (_ReportID != value)
                {
                    OnReportIDChanging(value);
                    ReportPropertyChanging("ReportID");
                    _ReportID = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("ReportID");
                    OnReportIDChanged();
                }
            }
        }
        private global::System.Int64 _ReportID;
        partial void OnReportIDChanging(global::System.Int64 value);
        partial void OnReportIDChanged();
    
        /// <summary>
        /// There are no comments for Property CollectionID in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 CollectionID
        {
            get
            {
                return _CollectionID;
            }
            set
            {
                OncollectionIDChanging(value);
                ReportPropertyChanging("CollectionID");
                _CollectionID = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("CollectionID");
                OncollectionIDChanged();
            }
        }
        private global::System.Int64 _CollectionID;
        partial void OncollectionIDChanging(global::System.Int64 value);
        partial void OncollectionIDChanged();
    
        /// <summary>
        /// There are no comments for Property Comment in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Comment
        {
            get
            {
                return _Comment;
            }
            set
            {
                OnCommentChanging(value);
                ReportPropertyChanging("Comment");
                _Comment = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Comment");
                OnCommentChanged();
            }
        }
        private global::System.String _Comment;
        partial void OnCommentChanging(global::System.String value);
        partial void OnCommentChanged();
    
        /// <summary>
        /// There are no comments for Property Created in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 Created
        {
            get
            {
                return _Created;
            }
            set
            {
                OncreatedChanging(value);
                ReportPropertyChanging("Created");
                _Created = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Created");
                OncreatedChanged();
            }
        }
        private global::System.Int64 _Created;
        partial void OncreatedChanging(global::System.Int64 value);
        partial void OncreatedChanged();
    
        /// <summary>
        /// There are no comments for Property Modified in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 Modified
        {
            get
            {
                return _Modified;
            }
            set
            {
                OnmodifiedChanging(value);
                ReportPropertyChanging("Modified");
                _Modified = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Modified");
                OnmodifiedChanged();
            }
        }
        private global::System.Int64 _Modified;
        partial void OnmodifiedChanging(global::System.Int64 value);
        partial void OnmodifiedChanged();
    
        /// <summary>
        /// There are no comments for Property CreateUser in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String CreateUser
        {
            get
            {
                return _CreateUser;
            }
            set
            {
                OnCreateUserChanging(value);
                ReportPropertyChanging("CreateUser");
                _CreateUser = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("CreateUser");
                OnCreateUserChanged();
            }
        }
        private global::System.String _CreateUser;
        partial void OnCreateUserChanging(global::System.String value);
        partial void OnCreateUserChanged();
    
        /// <summary>
        /// There are no comments for Property ModifiedUser in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String ModifiedUser
        {
            get
            {
                return _ModifiedUser;
            }
            set
            {
                OnModifiedUserChanging(value);
                ReportPropertyChanging("ModifiedUser");
                _ModifiedUser = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("ModifiedUser");
                OnModifiedUserChanged();
            }
        }
        private global::System.String _ModifiedUser;
        partial void OnModifiedUserChanging(global::System.String value);
        partial void OnModifiedUserChanged();
    
        /// <summary>
        /// There are no comments for Property Title in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Title
        {
            get
            {
                return _Title;
            }
            set
            {
                OnTitleChanging(value);
                ReportPropertyChanging("Title");
                _Title = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Title");
                OnTitleChanged();
            }
        }
        private global::System.String _Title;
        partial void OnTitleChanging(global::System.String value);
        partial void OnTitleChanged();
    
        /// <summary>
        /// There are no comments for Property DirectoryID in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 DirectoryID
        {
            get
            {
                return _DirectoryID;
            }
            set
            {
                OnDirectoryIDChanging(value);
                ReportPropertyChanging("DirectoryID");
                _DirectoryID = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("DirectoryID");
                OnDirectoryIDChanged();
            }
        }
        private global::System.Int64 _DirectoryID;
        partial void OnDirectoryIDChanging(global::System.Int64 value);
        partial void OnDirectoryIDChanged();
    
        /// <summary>
        /// There are no comments for Property Type in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 Type
        {
            get
            {
                return _Type;
            }
            set
            {
                OntypeChanging(value);
                ReportPropertyChanging("Type");
                _Type = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Type");
                OntypeChanged();
            }
        }
        private global::System.Int64 _Type;
        partial void OntypeChanging(global::System.Int64 value);
        partial void OntypeChanged();
    
        /// <summary>
        /// There are no comments for Property OldDirectory in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String OldDirectory
        {
            get
            {
                return _OldDirectory;
            }
            set
            {
                OnOldDirectoryChanging(value);
                ReportPropertyChanging("OldDirectory");
                _OldDirectory = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("OldDirectory");
                OnOldDirectoryChanged();
            }
        }
        private global::System.String _OldDirectory;
        partial void OnOldDirectoryChanging(global::System.String value);
        partial void OnOldDirectoryChanged();
    
        /// <summary>
        /// There are no comments for Property Signatures in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.Byte[] Signatures
        {
            get
            {
                return StructuralObject.GetValidValue(_Signatures);
            }
            set
            {
                OnSignaturesChanging(value);
                ReportPropertyChanging("Signatures");
                _Signatures = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Signatures");
                OnSignaturesChanged();
            }
        }
        private global::System.Byte[] _Signatures;
        partial void OnSignaturesChanging(global::System.Byte[] value);
        partial void OnSignaturesChanged();
    
        /// <summary>
        /// There are no comments for Property DataID in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 DataID
        {
            get
            {
                return _DataID;
            }
            set
            {
                OnDataIDChanging(value);
                ReportPropertyChanging("DataID");
                _DataID = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("DataID");
                OnDataIDChanged();
            }
        }
        private global::System.Int64 _DataID;
        partial void OnDataIDChanging(global::System.Int64 value);
        partial void OnDataIDChanged();

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// There are no comments for Collection in the schema.
        /// </summary>
        [XmlIgnore]
        [SoapIgnore]
        [EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_Report_0", "Collection")]
        [DataMemberAttribute()]
        public Collection Collection
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Collection>("MTDBModel.FK_Report_0", "Collection").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Collection>("MTDBModel.FK_Report_0", "Collection").Value = value;
            }
        }
        /// <summary>
        /// There are no comments for Collection in the schema.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<Collection> CollectionReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Collection>("MTDBModel.FK_Report_0", "Collection");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Collection>("MTDBModel.FK_Report_0", "Collection", value);
                }
            }
        }
    
        /// <summary>
        /// There are no comments for RPTDirectory in the schema.
        /// </summary>
        [XmlIgnore]
        [SoapIgnore]
        [EdmRelationshipNavigationPropertyAttribute("MTDBModel", "RPTDirectoryReport", "RPTDirectory")]
        [DataMemberAttribute()]
        public RPTDirectory Directory
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<RPTDirectory>("MTDBModel.RPTDirectoryReport", "RPTDirectory").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<RPTDirectory>("MTDBModel.RPTDirectoryReport", "RPTDirectory").Value = value;
            }
        }
        /// <summary>
        /// There are no comments for RPTDirectory in the schema.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<RPTDirectory> DirectoryReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<RPTDirectory>("MTDBModel.RPTDirectoryReport", "RPTDirectory");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<RPTDirectory>("MTDBModel.RPTDirectoryReport", "RPTDirectory", value);
                }
            }
        }
    
        /// <summary>
        /// There are no comments for Report_Data in the schema.
        /// </summary>
        [XmlIgnore]
        [SoapIgnore]
        [EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_Report_01", "Report_Data")]
        [DataMemberAttribute()]
        public Report_Data Data
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Report_Data>("MTDBModel.FK_Report_01", "Report_Data").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Report_Data>("MTDBModel.FK_Report_01", "Report_Data").Value = value;
            }
        }
        /// <summary>
        /// There are no comments for Report_Data in the schema.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<Report_Data> DataReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Report_Data>("MTDBModel.FK_Report_01", "Report_Data");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Report_Data>("MTDBModel.FK_Report_01", "Report_Data", value);
                }
            }
        }

        #endregion
    }
    
    /// <summary>
    /// There are no comments for Report_Data in the schema.
    /// </summary>
    /// <KeyProperties>
    /// Index
    /// </KeyProperties>
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="Report_Data")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class Report_Data : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new Report_Data object.
        /// </summary>
        /// <param name="index">Initial value of the Index property.</param>
        /// <param name="data">Initial value of the Data property.</param>
        public static Report_Data CreateReport_Data(global::System.Int64 index, global::System.Byte[] data)
        {
            Report_Data report_Data = new Report_Data();
            report_Data.Index = index;
            report_Data.Data = data;
            return report_Data;
        }

        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// There are no comments for Property Index in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 Index
        {
            get
            {
                return _Index;
            }
            set
            {
                if (_Index != value)
                {
                    OnIndexChanging(value);
                    ReportPropertyChanging("Index");
                    _Index = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("Index");
                    OnIndexChanged();
                }
            }
        }
        private global::System.Int64 _Index;
        partial void OnIndexChanging(global::System.Int64 value);
        partial void OnIndexChanged();
    
        /// <summary>
        /// There are no comments for Property Data in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Byte[] Data
        {
            get
            {
                return StructuralObject.GetValidValue(_Data);
            }
            set
            {
                OnDataChanging(value);
                ReportPropertyChanging("Data");
                _Data = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Data");
                OnDataChanged();
            }
        }
        private global::System.Byte[] _Data;
        partial void OnDataChanging(global::System.Byte[] value);
        partial void OnDataChanged();

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// There are no comments for Report in the schema.
        /// </summary>
        [XmlIgnore]
        [SoapIgnore]
        [EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_Report_01", "Report")]
        [DataMemberAttribute()]
        public EntityCollection<Report> Reports
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Report>("MTDBModel.FK_Report_01", "Report");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Report>("MTDBModel.FK_Report_01", "Report", value);
                }
            }
        }
    
        #endregion
    }
    
    /// <summary>
    /// There are no comments for RPTCollectionDirectory in the schema.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="RPTCollectionDirectory")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class RPTCollectionDirectory : RPTDirectory
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new RPTCollectionDirectory object.
        /// </summary>
        /// <param name="directoryID">Initial value of the DirectoryID property.</param>
        /// <param name="parentID">Initial value of the ParentID property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        /// <param name="specialFolder">Initial value of the SpecialFolder property.</param>
        /// <param name="isReadOnly">Initial value of the IsReadOnly property.</param>
        public static RPTCollectionDirectory CreateRPTCollectionDirectory(global::System.Int64 directoryID, global::System.Int64 parentID, global::System.String name, global::System.Int64 specialFolder, global::System.Boolean isReadOnly)
        {
            RPTCollectionDirectory rPTCollectionDirectory = new RPTCollectionDirectory();
            rPTCollectionDirectory.DirectoryID = directoryID;
            rPTCollectionDirectory.ParentID = parentID;
            rPTCollectionDirectory.Name = name;
            rPTCollectionDirectory.SpecialFolder = specialFolder;
            rPTCollectionDirectory.IsReadOnly = isReadOnly;
            return rPTCollectionDirectory;
        }

        #endregion
    }
    
    /// <summary>
    /// There are no comments for RPTDirectory in the schema.
    /// </summary>
    /// <KeyProperties>
    /// DirectoryID
    /// </KeyProperties>
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="RPTDirectory")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    [KnownType(typeof(RPTCollectionDirectory))]
    [KnownType(typeof(RPTRecycleDirectory))]
    [KnownType(typeof(RPTRootDirectory))]
    [KnownType(typeof(RPTSearchDirectory))]
    [KnownType(typeof(RPTHiddenRoot))]
    public partial class RPTDirectory : Directory
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new RPTDirectory object.
        /// </summary>
        /// <param name="directoryID">Initial value of the DirectoryID property.</param>
        /// <param name="parentID">Initial value of the ParentID property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        /// <param name="specialFolder">Initial value of the SpecialFolder property.</param>
        /// <param name="isReadOnly">Initial value of the IsReadOnly property.</param>
        public static RPTDirectory CreateRPTDirectory(global::System.Int64 directoryID, global::System.Int64 parentID, global::System.String name, global::System.Int64 specialFolder, global::System.Boolean isReadOnly)
        {
            RPTDirectory rPTDirectory = new RPTDirectory();
            rPTDirectory.DirectoryID = directoryID;
            rPTDirectory.ParentID = parentID;
            rPTDirectory.Name = name;
            rPTDirectory.SpecialFolder = specialFolder;
            rPTDirectory.IsReadOnly = isReadOnly;
            return rPTDirectory;
        }

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// There are no comments for Report in the schema.
        /// </summary>
        [XmlIgnore]
        [SoapIgnore]
        [EdmRelationshipNavigationPropertyAttribute("MTDBModel", "RPTDirectoryReport", "Report")]
        [DataMemberAttribute()]
        public EntityCollection<Report> Reports
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Report>("MTDBModel.RPTDirectoryReport", "Report");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Report>("MTDBModel.RPTDirectoryReport", "Report", value);
                }
            }
        }

        #endregion
    }
    
    /// <summary>
    /// There are no comments for RPTHiddenRoot in the schema.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="RPTHiddenRoot")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class RPTHiddenRoot : RPTDirectory
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new RPTHiddenRoot object.
        /// </summary>
        /// <param name="directoryID">Initial value of the DirectoryID property.</param>
        /// <param name="parentID">Initial value of the ParentID property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        /// <param name="specialFolder">Initial value of the SpecialFolder property.</param>
        /// <param name="isReadOnly">Initial value of the IsReadOnly property.</param>
        public static RPTHiddenRoot CreateRPTHiddenRoot(global::System.Int64 directoryID, global::System.Int64 parentID, global::System.String name, global::System.Int64 specialFolder, global::System.Boolean isReadOnly)
        {
            RPTHiddenRoot rPTHiddenRoot = new RPTHiddenRoot();
            rPTHiddenRoot.DirectoryID = directoryID;
            rPTHiddenRoot.ParentID = parentID;
            rPTHiddenRoot.Name = name;
            rPTHiddenRoot.SpecialFolder = specialFolder;
            rPTHiddenRoot.IsReadOnly = isReadOnly;
            return rPTHiddenRoot;
        }

        #endregion
    }
    
    /// <summary>
    /// There are no comments for RPTRecycleDirectory in the schema.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="RPTRecycleDirectory")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class RPTRecycleDirectory : RPTDirectory
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new RPTRecycleDirectory object.
        /// </summary>
        /// <param name="directoryID">Initial value of the DirectoryID property.</param>
        /// <param name="parentID">Initial value of the ParentID property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        /// <param name="specialFolder">Initial value of the SpecialFolder property.</param>
        /// <param name="isReadOnly">Initial value of the IsReadOnly property.</param>
        public static RPTRecycleDirectory CreateRPTRecycleDirectory(global::System.Int64 directoryID, global::System.Int64 parentID, global::System.String name, global::System.Int64 specialFolder, global::System.Boolean isReadOnly)
        {
            RPTRecycleDirectory rPTRecycleDirectory = new RPTRecycleDirectory();
            rPTRecycleDirectory.DirectoryID = directoryID;
            rPTRecycleDirectory.ParentID = parentID;
            rPTRecycleDirectory.Name = name;
            rPTRecycleDirectory.SpecialFolder = specialFolder;
            rPTRecycleDirectory.IsReadOnly = isReadOnly;
            return rPTRecycleDirectory;
        }

        #endregion
    }
    
    /// <summary>
    /// There are no comments for RPTRootDirectory in the schema.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="RPTRootDirectory")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class RPTRootDirectory : RPTDirectory
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new RPTRootDirectory object.
        /// </summary>
        /// <param name="directoryID">Initial value of the DirectoryID property.</param>
        /// <param name="parentID">Initial value of the ParentID property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        /// <param name="specialFolder">Initial value of the SpecialFolder property.</param>
        /// <param name="isReadOnly">Initial value of the IsReadOnly property.</param>
        public static RPTRootDirectory CreateRPTRootDirectory(global::System.Int64 directoryID, global::System.Int64 parentID, global::System.String name, global::System.Int64 specialFolder, global::System.Boolean isReadOnly)
        {
            RPTRootDirectory rPTRootDirectory = new RPTRootDirectory();
            rPTRootDirectory.DirectoryID = directoryID;
            rPTRootDirectory.ParentID = parentID;
            rPTRootDirectory.Name = name;
            rPTRootDirectory.SpecialFolder = specialFolder;
            rPTRootDirectory.IsReadOnly = isReadOnly;
            return rPTRootDirectory;
        }

        #endregion
    }
    
    /// <summary>
    /// There are no comments for RPTSearchDirectory in the schema.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="RPTSearchDirectory")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class RPTSearchDirectory : RPTDirectory
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new RPTSearchDirectory object.
        /// </summary>
        /// <param name="directoryID">Initial value of the DirectoryID property.</param>
        /// <param name="parentID">Initial value of the ParentID property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        /// <param name="specialFolder">Initial value of the SpecialFolder property.</param>
        /// <param name="isReadOnly">Initial value of the IsReadOnly property.</param>
        public static RPTSearchDirectory CreateRPTSearchDirectory(global::System.Int64 directoryID, global::System.Int64 parentID, global::System.String name, global::System.Int64 specialFolder, global::System.Boolean isReadOnly)
        {
            RPTSearchDirectory rPTSearchDirectory = new RPTSearchDirectory();
            rPTSearchDirectory.DirectoryID = directoryID;
            rPTSearchDirectory.ParentID = parentID;
            rPTSearchDirectory.Name = name;
            rPTSearchDirectory.SpecialFolder = specialFolder;
            rPTSearchDirectory.IsReadOnly = isReadOnly;
            return rPTSearchDirectory;
        }

        #endregion
    }
}
