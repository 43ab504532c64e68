/*
 * Defines the Entity Framework entity for the MTDBModel Collection type: a row keyed by
 * CollectionID that holds an optional byte array and is the one side of two one-to-many
 * relationships, to Reports through FK_Report_0 and to DatasetViewStates through
 * Assoc_DSVSCollection. CreateCollection sets only the key, so Data starts null and both related
 * collections start empty.
 */
namespace LORRIRIA.Database {
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// Maps to the conceptual entity "Collection" in "MTDBModel"; IsReference=true preserves shared
    /// references when the graph is serialized.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="Collection")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class Collection : EntityObject {
        // <summary>
        // Create a new Collection object.
        // </summary>
        // <param name="collectionID">Initial value of the CollectionID property.</param>
        public static Collection CreateCollection(global::System.Int64 collectionID) {
            // Only the key is required; Data is nullable and needs no initial value.
            Collection collection = new Collection();
            collection.CollectionID = collectionID;
            return collection;
        }
        // <summary>
        // No Metadata Documentation available.
        // </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 CollectionID {
            get {
                return this._CollectionID;
            }
            set {
                // Reassigning the current key is a no-op; only a real change is reported to the
                // tracker.
                if (this._CollectionID != value) {
                    this.ReportPropertyChanging("CollectionID");
                    this._CollectionID = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("CollectionID");
                }
            }
        }
        private global::System.Int64 _CollectionID;
        // <summary>
        // No Metadata Documentation available.
        // </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.Byte[] Data {
            get {
                // Data may be null, since the column is nullable; callers must handle a missing
                // payload.
                return StructuralObject.GetValidValue(this._Data);
            }
            set {
                this.ReportPropertyChanging("Data");
                // True marks the column as nullable, so null is accepted here and clears the
                // stored bytes.
                this._Data = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Data");
            }
        }
        private global::System.Byte[] _Data;
        // <summary>
        // No Metadata Documentation available.
        // </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_Report_0", "Report")]
        public EntityCollection<Report> Reports {
            get {
                // Returns the live related collection; adding or removing Report entities here
                // changes the FK_Report_0 links.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Report>("MTDBModel.FK_Report_0", "Report");
            }
            set {
                // A null assignment is ignored, so the collection can be replaced only by a
                // non-null one, never dropped.
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Report>("MTDBModel.FK_Report_0", "Report", value);
                }
            }
        }
        // <summary>
        // No Metadata Documentation available.
        // </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("MTDBModel", "Assoc_DSVSCollection", "DatasetViewState")]
        public EntityCollection<DatasetViewState> DatasetViewStates {
            get {
                // Same pattern as Reports, over the Assoc_DSVSCollection relationship to
                // DatasetViewState entities.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<DatasetViewState>("MTDBModel.Assoc_DSVSCollection", "DatasetViewState");
            }
            set {
                // Null is ignored here too, so DatasetViewStates always stays a collection and is
                // never set to null.
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<DatasetViewState>("MTDBModel.Assoc_DSVSCollection", "DatasetViewState", value);
                }
            }
        }

    }
}
