#pragma warning disable 1591

namespace LORRIRIA.Database
{
	/// <summary>
	/// No Metadata Documentation available.
	/// </summary>
	[global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="Dataset")]
	[global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
	[global::System.Serializable()]
	public class Dataset : global::System.Data.Objects.DataClasses.EntityObject
	{
		#region Factory Method
		
		/// <summary>
		/// Create a new Dataset object.
		/// </summary>
		/// <param name="datasetID">Initial value of the DatasetID property.</param>
		/// <param name="timeZone">Initial value of the TimeZone property.</param>
		/// <param name="readings">Initial value of the Readings property.</param>
		/// <param name="directoryID">Initial value of the DirectoryID property.</param>
		/// <param name="startTime">Initial value of the StartTime property.</param>
		/// <param name="endTime">Initial value of the EndTime property.</param>
		/// <param name="deviceType">Initial value of the DeviceType property.</param>
		/// <param name="serial">Initial value of the Serial property.</param>
		/// <param name="user_DeviceID">Initial value of the User_DeviceID property.</param>
		/// <param name="last_Cal">Initial value of the Last_Cal property.</param>
		/// <param name="readingRate">Initial value of the ReadingRate property.</param>
		/// <param name="triggers">Initial value of the Triggers property.</param>
		/// <param name="isRealtime">Initial value of the IsRealtime property.</param>
		/// <param name="dataID">Initial value of the DataID property.</param>
		public static Dataset CreateDataset(long datasetID, string timeZone, long readings, long directoryID, long startTime, long endTime, string deviceType, string serial, string user_DeviceID, long last_Cal, double readingRate, long triggers, bool isRealtime, long dataID)
		{
			Dataset dataset = new Dataset();
			dataset.DatasetID = datasetID;
			dataset.TimeZone = timeZone;
			dataset.Readings = readings;
			dataset.DirectoryID = directoryID;
			dataset.StartTime = startTime;
			dataset.EndTime = endTime;
			dataset.DeviceType = deviceType;
			dataset.Serial = serial;
			dataset.User_DeviceID = user_DeviceID;
			dataset.Last_Cal = last_Cal;
			dataset.ReadingRate = readingRate;
			dataset.Triggers = triggers;
			dataset.IsRealtime = isRealtime;
			dataset.DataID = dataID;
			return dataset;
		}
		#endregion
		#region Primitive Properties
		
		/// <summary>
		/// No Metadata Documentation available.
		/// </summary>
		[global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public long DatasetID
		{
			get
			{
				return this._DatasetID;
			}
			set
			{
				if (this._DatasetID != value)
				{
					this.ReportPropertyChanging("DatasetID");
					this._DatasetID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
					this.ReportPropertyChanged("DatasetID");
				}
			}
		}
		private long _DatasetID;
		
		/// <summary>
		/// No Metadata Documentation available.
		/// </summary>
		[global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public string TimeZone
		{
			get
			{
				return this._TimeZone;
			}
			set
			{
				this.ReportPropertyChanging("TimeZone");
				this._TimeZone = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
				this.ReportPropertyChanged("TimeZone");
			}
		}
		private string _TimeZone;
		
		/// <summary>
		/// No Metadata Documentation available.
		/// </summary>
		[global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public long Readings
		{
			get
			{
				return this._Readings;
			}
			set
			{
				this.ReportPropertyChanging("Readings");
				this._Readings = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
				this.ReportPropertyChanged("Readings");
			}
		}
		private long _Readings;
		
		/// <summary>
		/// No Metadata Documentation available.
		/// </summary>
		[global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public long DirectoryID
		{
			get
			{
				return this._DirectoryID;
			}
			set
			{
				this.ReportPropertyChanging("DirectoryID");
				this._DirectoryID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
				this.ReportPropertyChanged("DirectoryID");
			}
		}
		private long _DirectoryID;
		
		/// <summary>
		/// No Metadata Documentation available.
		/// </summary>
		[global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public long StartTime
		{
			get
			{
				return this._StartTime;
			}
			set
			{
				this.ReportPropertyChanging("StartTime");
				this._StartTime = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
				this.ReportPropertyChanged("StartTime");
			}
		}
		private long _StartTime;
		
		/// <summary>
		/// No Metadata Documentation available.
		/// </summary>
		[global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public long EndTime
		{
			get
			{
				return this._EndTime;
			}
			set
			{
				this.ReportPropertyChanging("EndTime");
				this._EndTime = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
				this.ReportPropertyChanged("EndTime");
			}
		}
		private long _EndTime;
		
		/// <summary>
		/// No Metadata Documentation available.
		/// </summary>
		[global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public string DeviceType
		{
			get
			{
				return this._DeviceType;
			}
			set
			{
				this.ReportPropertyChanging("DeviceType");
				this._DeviceType = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
				this.ReportPropertyChanged("DeviceType");
			}
		}
		private string _DeviceType;
		
		/// <summary>
		/// No Metadata Documentation available.
		/// </summary>
		[global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public string Serial
		{
			get
			{
				return this._Serial;
			}
			set
			{
				this.ReportPropertyChanging("Serial");
				this._Serial = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
				this.ReportPropertyChanged("Serial");
			}
		}
		private string _Serial;
		
		/// <summary>
		/// No Metadata Documentation available.
		/// </summary>
		[global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public string User_DeviceID
		{
			get
			{
				return this._User_DeviceID;
			}
			set
			{
				this.ReportPropertyChanging("User_DeviceID");
				this._User_DeviceID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
				this.ReportPropertyChanged("User_DeviceID");
			}
		}
		private string _User_DeviceID;
		
		/// <summary>
		/// No Metadata Documentation available.
		/// </summary>
		[global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public long Last_Cal
		{
			get
			{
				return this._Last_Cal;
			}
			set
			{
				this.ReportPropertyChanging("Last_Cal");
				this._Last_Cal = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
				this.ReportPropertyChanged("Last_Cal");
			}
		}
		private long _Last_Cal;
		
		/// <summary>
		/// No Metadata Documentation available.
		/// </summary>
		[global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public double ReadingRate
		{
			get
			{
				return this._ReadingRate;
			}
			set
			{
				this.ReportPropertyChanging("ReadingRate");
				this._ReadingRate = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
				this.ReportPropertyChanged("ReadingRate");
			}
		}
		private double _ReadingRate;
		
		/// <summary>
		/// No Metadata Documentation available.
		/// </summary>
		[global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public long Triggers
		{
			get
			{
				return this._Triggers;
			}
			set
			{
				this.ReportPropertyChanging("Triggers");
				this._Triggers = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
				this.ReportPropertyChanged("Triggers");
			}
		}
		private long _Triggers;
		
		/// <summary>
		/// No Metadata Documentation available.
		/// </summary>
		[global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public string OldDirectory
		{
			get
			{
				return this._OldDirectory;
			}
			set
			{
				this.ReportPropertyChanging("OldDirectory");
				this._OldDirectory = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
				this.ReportPropertyChanged("OldDirectory");
			}
		}
		private string _OldDirectory;
		
		/// <summary>
		/// No Metadata Documentation available.
		/// </summary>
		[global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public global::System.Nullable<long> DownloadTime
		{
			get
			{
				return this._DownloadTime;
			}
			set
			{
				this.ReportPropertyChanging("DownloadTime");
				this._DownloadTime = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
				this.ReportPropertyChanged("DownloadTime");
			}
		}
		private global::System.Nullable<long> _DownloadTime;
		
		/// <summary>
		/// No Metadata Documentation available.
		/// </summary>
		[global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public bool IsRealtime
		{
			get
			{
				return this._IsRealtime;
			}
			set
			{
				this.ReportPropertyChanging("IsRealtime");
				this._IsRealtime = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
				this.ReportPropertyChanged("IsRealtime");
			}
		}
		private bool _IsRealtime;
		
		/// <summary>
		/// No Metadata Documentation available.
		/// </summary>
		[global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public long DataID
		{
			get
			{
				return this._DataID;
			}
			set
			{
				this.ReportPropertyChanging("DataID");
				this._DataID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
				this.ReportPropertyChanged("DataID");
			}
		}
		private long _DataID;
		#endregion
		#region Navigation Properties
		
		/// <summary>
		/// No Metadata Documentation available.
		/// </summary>
		[global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_DatasetViewState_0", "DatasetViewState")]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[global::System.Xml.Serialization.SoapIgnore()]
		[global::System.Xml.Serialization.XmlIgnore()]
		public global::System.Data.Objects.DataClasses.EntityCollection<DatasetViewState> DatasetViewStates
		{
			get
			{
				return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<DatasetViewState>("MTDBModel.FK_DatasetViewState_0", "DatasetViewState");
			}
			set
			{
				if ((value != null))
				{
					((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<DatasetViewState>("MTDBModel.FK_DatasetViewState_0", "DatasetViewState", value);
				}
			}
		}
		
		/// <summary>
		/// No Metadata Documentation available.
		/// </summary>
		[global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_Channel_0", "Channel")]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[global::System.Xml.Serialization.SoapIgnore()]
		[global::System.Xml.Serialization.XmlIgnore()]
		public global::System.Data.Objects.DataClasses.EntityCollection<Channel> Channels
		{
			get
			{
				return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Channel>("MTDBModel.FK_Channel_0", "Channel");
			}
			set
			{
				if ((value != null))
				{
					((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Channel>("MTDBModel.FK_Channel_0", "Channel", value);
				}
			}
		}
		
		/// <summary>
		/// No Metadata Documentation available.
		/// </summary>
		[global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MTDBModel", "DSDirectoryDataset", "DSDirectory")]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[global::System.Xml.Serialization.SoapIgnore()]
		[global::System.Xml.Serialization.XmlIgnore()]
		public DSDirectory Directory
		{
			get
			{
				return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<DSDirectory>("MTDBModel.DSDirectoryDataset", "DSDirectory").Value;
			}
			set
			{
				((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<DSDirectory>("MTDBModel.DSDirectoryDataset", "DSDirectory").Value = value;
			}
		}
		
		/// <summary>
		/// No Metadata Documentation available.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[global::System.ComponentModel.Browsable(false)]
		public global::System.Data.Objects.DataClasses.EntityReference<DSDirectory> DirectoryReference
		{
			get
			{
				return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<DSDirectory>("MTDBModel.DSDirectoryDataset", "DSDirectory");
			}
			set
			{
				if ((value != null))
				{
					((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<DSDirectory>("MTDBModel.DSDirectoryDataset", "DSDirectory", value);
				}
			}
		}
		
		/// <summary>
		/// No Metadata Documentation available.
		/// </summary>
		[global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_RealTimePoints_0", "RealTimePoint")]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[global::System.Xml.Serialization.SoapIgnore()]
		[global::System.Xml.Serialization.XmlIgnore()]
		public global::System.Data.Objects.DataClasses.EntityCollection<RealTimePoint> RealTimePoints
		{
			get
			{
				return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<RealTimePoint>("MTDBModel.FK_RealTimePoints_0", "RealTimePoint");
			}
			set
			{
				if ((value != null))
				{
					((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<RealTimePoint>("MTDBModel.FK_RealTimePoints_0", "RealTimePoint", value);
				}
			}
		}
		
		/// <summary>
		/// No Metadata Documentation available.
		/// </summary>
		[global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_Dataset_0", "Dataset_Data")]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[global::System.Xml.Serialization.SoapIgnore()]
		[global::System.Xml.Serialization.XmlIgnore()]
		public Dataset_Data Data
		{
			get
			{
				return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Dataset_Data>("MTDBModel.FK_Dataset_0", "Dataset_Data").Value;
			}
			set
			{
				((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Dataset_Data>("MTDBModel.FK_Dataset_0", "Dataset_Data").Value = value;
			}
		}
		
		/// <summary>
		/// No Metadata Documentation available.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[global::System.ComponentModel.Browsable(false)]
		public global::System.Data.Objects.DataClasses.EntityReference<Dataset_Data> DataReference
		{
			get
			{
				return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Dataset_Data>("MTDBModel.FK_Dataset_0", "Dataset_Data");
			}
			set
			{
				if ((value != null))
				{
					((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Dataset_Data>("MTDBModel.FK_Dataset_0", "Dataset_Data", value);
				}
			}
		}

		#endregion

    }

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="Dataset_Data")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    public class Dataset_Data : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method
		
		/// <summary>
		/// Create a new Dataset_Data object.
		/// </summary>
		/// <param name="index">Initial value of the Index property.</param>
		/// <param name="data">Initial value of the Data property.</param>
		public static Dataset_Data CreateDataset_Data(long index, byte[] data)
		{
			Dataset_Data dataset_Data = new Dataset_Data();
			dataset_Data.Index = index;
			dataset_Data.Data = data;
			return dataset_Data;
		}

        #endregion

        #region Primitive Properties
		
		/// <summary>
		/// No Metadata Documentation available.
		/// </summary>
		[global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public long Index
		{
			get
			{
				return this._Index;
			}
			set
			{
				if (this._Index != value)
				{
					this.ReportPropertyChanging("Index");
					this._Index = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
					this.ReportPropertyChanged("Index");
				}
			}
		}
		private long _Index;
		
		/// <summary>
		/// No Metadata Documentation available.
		/// </summary>
		[global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public byte[] Data
		{
			get
			{
				return global::System.Data.Objects.DataClasses.StructuralObject.GetValidValue(this._Data);
			}
			set
			{
				this.ReportPropertyChanging("Data");
				this._Data = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
				this.ReportPropertyChanged("Data");
			}
		}
		private byte[] _Data;

        #endregion
        #region Navigation Properties
		
		/// <summary>
		/// No Metadata Documentation available.
		/// </summary>
		[global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_Dataset_0", "Dataset")]
		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[global::System.Xml.Serialization.SoapIgnore()]
		[global::System.Xml.Serialization.XmlIgnore()]
		public global::System.Data.Objects.DataClasses.EntityCollection<Dataset> Datasets
		{
			get
			{
				return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Dataset>("MTDBModel.FK_Dataset_0", "Dataset");
			}
			set
			{
				if ((value != null))
				{
					((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Dataset>("MTDBModel.FK_Dataset_0", "Dataset", value);
				}
			}
		}

        #endregion

    }
}

#pragma warning restore 1591
