/*
 * Maps the DatasetViewState entity: a titled byte payload keyed by DatasetViewID, optionally tied
 * to one Dataset and linked to Collection and Annotation entities. Each scalar setter wraps the
 * store in ReportPropertyChanging and ReportPropertyChanged so the Entity Framework change tracker
 * records the edit, and SetValidValue enforces the mapped nullability. Navigation properties hold
 * no fields of their own; they route through the relationship manager, keyed by association and
 * role names that must match the MTDBModel model.
 */
using System;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;
namespace LORRIRIA.Database
{
    [DataContract(IsReference=true)]
    [Serializable()]
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="DatasetViewState")]
    public class DatasetViewState : EntityObject
    {
        /// <summary>
        /// Fills only the non-nullable scalars; DatasetID and every relationship are left unset, so
        /// a Dataset link must be assigned afterwards.
        /// </summary>
        public static DatasetViewState CreateDatasetViewState(long datasetViewID, string title, byte[] data)
        {
            return new DatasetViewState
            {
                DatasetViewID = datasetViewID,
                Title = title, 
                Data = data
            };
        }
        [DataMember()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public global::System.Int64 DatasetViewID
        {
            get
            {
                return _DatasetViewID;
            }
            set
            {
                // Only the key setter skips equal values, so reassigning the same ID raises no
                // change notification.
                if (_DatasetViewID != value)
                {
                    this.ReportPropertyChanging("DatasetViewID");
                    this._DatasetViewID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("DatasetViewID");
                }
            }
        }
        private global::System.Int64 _DatasetViewID;
        [DataMember()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public Nullable<global::System.Int64> DatasetID
        {
            get
            {
                return _DatasetID;
            }
            set
            {
                // Unlike the key, this setter reports a change even when the value is the same;
                // null is allowed because the mapping marks the column nullable.
                this.ReportPropertyChanging("DatasetID");
                this._DatasetID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("DatasetID");
            }
        }
        private Nullable<global::System.Int64> _DatasetID;
        [DataMember()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.String Title
        {
            get
            {
                return _Title;
            }
            set
            {
                this.ReportPropertyChanging("Title");
                // Passing false to SetValidValue makes a null title throw instead of being stored,
                // matching the non-nullable mapping.
                this._Title = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Title");
            }
        }
        private global::System.String _Title;
        [DataMember()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public byte[] Data
        {
            get
            {
                // The getter and setter both go through StructuralObject helpers; a null array is
                // rejected on set for the same reason as Title.
                return StructuralObject.GetValidValue(_Data);
            }
            set
            {
                this.ReportPropertyChanging("Data");
                this._Data = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Data");
            }
        }
        private byte[] _Data;
        [DataMember()]
        [SoapIgnore()]
        [XmlIgnore()]
        [EdmRelationshipNavigationPropertyAttribute("MTDBModel", "Assoc_DSVSCollection", "Collection")]
        public EntityCollection<Collection> Collections
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Collection>("MTDBModel.Assoc_DSVSCollection", "Collection");
            }
            set
            {
                // Assigning null does nothing; otherwise the given collection becomes this end of
                // the Assoc_DSVSCollection association.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Collection>("MTDBModel.Assoc_DSVSCollection", "Collection", value);
                }
            }
        }
        [DataMember()]
        [SoapIgnore()]
        [XmlIgnore()]
        [EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_DatasetViewState_0", "Dataset")]
        public Dataset Dataset
        {
            get
            {
                // Returns Value of the FK_DatasetViewState_0 reference, which is null when no
                // Dataset is related or it has not been loaded; assigning null here clears the
                // link.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Dataset>("MTDBModel.FK_DatasetViewState_0", "Dataset").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Dataset>("MTDBModel.FK_DatasetViewState_0", "Dataset").Value = value;
            }
        }
        [DataMember()]
        [Browsable(false)]
        public EntityReference<Dataset> DatasetReference
        {
            get
            {
                // Exposes the reference object itself so callers can load it or work with its key
                // without touching the Dataset property; hidden from designers by
                // Browsable(false).
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Dataset>("MTDBModel.FK_DatasetViewState_0", "Dataset");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Dataset>("MTDBModel.FK_DatasetViewState_0", "Dataset", value);
                }
            }
        }

        [DataMember()]
        [SoapIgnore()]
        [XmlIgnore()]
        [EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_Annotations_0", "Annotation")]
        public EntityCollection<Annotation> Annotations
        {
            get
            {
                // Same pattern as Collections, using the FK_Annotations_0 association; a null
                // assignment leaves the current collection in place.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Annotation>("MTDBModel.FK_Annotations_0", "Annotation");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Annotation>("MTDBModel.FK_Annotations_0", "Annotation", value);
                }
            }
        }
    }
}
