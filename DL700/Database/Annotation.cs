/*
 * Defines the Entity Framework entity for the MTDBModel Annotation type: a text note keyed by the
 * pair DSVS_ID and DS_Index, linked to one DatasetViewState through the FK_Annotations_0
 * relationship. Each scalar setter wraps its write in ReportPropertyChanging and
 * ReportPropertyChanged so the EntityObject change tracking sees the old and new values.
 * CreateAnnotation fills the three non-nullable scalars in one call, and the navigation properties
 * read and write the related DatasetViewState through the relationship manager.
 */
namespace LORRIRIA.Database {
    using System;
    using System.ComponentModel;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// Maps to the conceptual entity "Annotation" in "MTDBModel"; IsReference=true makes
    /// data-contract serialization keep object identity, so an entity reached twice in a graph is
    /// written once.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="Annotation")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class Annotation : EntityObject {
        // <summary>
        // Create a new Annotation object.
        // </summary>
        // <param name="annotationText">Initial value of the AnnotationText property.</param>
        // <param name="dSVS_ID">Initial value of the DSVS_ID property.</param>
        // <param name="dS_Index">Initial value of the DS_Index property.</param>
        public static Annotation CreateAnnotation(string annotationText, global::System.Int64 dSVS_ID, global::System.Int64 dS_Index) {
            // Values go through the public setters, so each assignment runs the same change
            // reporting and null checks; the DatasetViewState link is left unset.
            Annotation annotation = new Annotation();
            annotation.AnnotationText = annotationText;
            annotation.DSVS_ID = dSVS_ID;
            annotation.DS_Index = dS_Index;
            return annotation;
        }
        // <summary>
        // No Metadata Documentation available.
        // </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string AnnotationText {
            get {
                return this._AnnotationText;
            }
            set {
                // Reporting before and after the write lets the tracker capture the original value
                // and then the new one.
                this.ReportPropertyChanging("AnnotationText");
                // The false argument marks the column as non-nullable, so assigning null is
                // rejected with an exception instead of being stored.
                this._AnnotationText = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("AnnotationText");
            }
        }
        private string _AnnotationText;
        // <summary>
        // No Metadata Documentation available.
        // </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 DSVS_ID {
            get {
                return this._DSVS_ID;
            }
            set {
                // Key setters skip all work when the value is unchanged, so reassigning the
                // current key is a no-op and only a real change is reported.
                if (this._DSVS_ID != value) {
                    this.ReportPropertyChanging("DSVS_ID");
                    this._DSVS_ID = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("DSVS_ID");
                }
            }
        }
        private global::System.Int64 _DSVS_ID;
        // <summary>
        // No Metadata Documentation available.
        // </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 DS_Index {
            get {
                return this._DS_Index;
            }
            set {
                if (this._DS_Index != value) {
                    this.ReportPropertyChanging("DS_Index");
                    this._DS_Index = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("DS_Index");
                }
            }
        }
        private global::System.Int64 _DS_Index;
        // <summary>
        // No Metadata Documentation available.
        // </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_Annotations_0", "DatasetViewState")]
        public DatasetViewState DatasetViewState {
            get {
                // Resolves the single related DatasetViewState through the FK_Annotations_0
                // relationship; yields null when no related entity is attached.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<DatasetViewState>("MTDBModel.FK_Annotations_0", "DatasetViewState").Value;
            }
            set {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<DatasetViewState>("MTDBModel.FK_Annotations_0", "DatasetViewState").Value = value;
            }
        }
        // <summary>
        // No Metadata Documentation available.
        // </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<DatasetViewState> DatasetViewStateReference {
            get {
                // Returns the reference object itself rather than its Value, giving access to the
                // related entity's key and loading.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<DatasetViewState>("MTDBModel.FK_Annotations_0", "DatasetViewState");
            }
            set {
                // A null assignment is ignored, so this setter can never clear the reference; only
                // a non-null reference is installed.
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<DatasetViewState>("MTDBModel.FK_Annotations_0", "DatasetViewState", value);
                }
            }
        }

    }
}
