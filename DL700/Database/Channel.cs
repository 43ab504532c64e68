/*
 * Defines the Entity Framework entity for the MTDBModel Channel type: one channel keyed by
 * ChannelID, with its device number, position, name, integer type code and a Maximum/Minimum pair,
 * linked to one Dataset through the FK_Channel_0 relationship. CreateChannel sets all seven
 * non-nullable scalars through their setters, so every value passes the same change reporting and
 * null checks as a later edit. Only the key setter compares the new value with the old one first;
 * the other setters report a change on every assignment. The navigation properties read and
 * replace the related Dataset through the relationship manager.
 */
namespace LORRIRIA.Database {
    using System;
    using System.ComponentModel;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// Maps to the conceptual entity "Channel" in "MTDBModel"; IsReference=true keeps object
    /// identity when the entity graph is serialized with data contracts.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="Channel")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class Channel : EntityObject {
        // <summary>
        // Create a new Channel object.
        // </summary>
        // <param name="channelID">Initial value of the ChannelID property.</param>
        // <param name="deviceID">Initial value of the DeviceID property.</param>
        // <param name="number">Initial value of the Number property.</param>
        // <param name="name">Initial value of the Name property.</param>
        // <param name="channelTypeEnumID">Initial value of the ChannelTypeEnumID property.</param>
        // <param name="maximum">Initial value of the Maximum property.</param>
        // <param name="minimum">Initial value of the Minimum property.</param>
        public static Channel CreateChannel(global::System.Int64 channelID, global::System.Int64 deviceID, global::System.Int64 number, string name, global::System.Int32 channelTypeEnumID, global::System.Double maximum, global::System.Double minimum) {
            // Takes every non-nullable scalar, so a channel built here has a key and a non-null
            // Name; the Dataset link must be set separately.
            Channel channel = new Channel();
            channel.ChannelID = channelID;
            channel.DeviceID = deviceID;
            channel.Number = number;
            channel.Name = name;
            channel.ChannelTypeEnumID = channelTypeEnumID;
            channel.Maximum = maximum;
            channel.Minimum = minimum;
            return channel;
        }
        // <summary>
        // No Metadata Documentation available.
        // </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 ChannelID {
            get {
                return this._ChannelID;
            }
            set {
                // Equality check makes reassigning the same key a silent no-op; only a different
                // value raises the changing and changed notifications.
                if (this._ChannelID != value) {
                    this.ReportPropertyChanging("ChannelID");
                    this._ChannelID = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("ChannelID");
                }
            }
        }
        private global::System.Int64 _ChannelID;
        // <summary>
        // No Metadata Documentation available.
        // </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 DeviceID {
            get {
                return this._DeviceID;
            }
            set {
                // Unlike the key, this setter has no equality check, so assigning the current
                // value still raises both notifications.
                this.ReportPropertyChanging("DeviceID");
                this._DeviceID = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("DeviceID");
            }
        }
        private global::System.Int64 _DeviceID;
        // <summary>
        // No Metadata Documentation available.
        // </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 Number {
            get {
                return this._Number;
            }
            set {
                // Number is stored as given; nothing here checks it against other channels of the
                // same device, so duplicates are not rejected at this level.
                this.ReportPropertyChanging("Number");
                this._Number = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Number");
            }
        }
        private global::System.Int64 _Number;
        // <summary>
        // No Metadata Documentation available.
        // </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string Name {
            get {
                return this._Name;
            }
            set {
                this.ReportPropertyChanging("Name");
                // False marks Name as non-nullable, so a null name is rejected with an exception,
                // including a null passed to CreateChannel.
                this._Name = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Name");
            }
        }
        private string _Name;
        // <summary>
        // No Metadata Documentation available.
        // </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 ChannelTypeEnumID {
            get {
                return this._ChannelTypeEnumID;
            }
            set {
                // The type code is a plain Int32; no check here that it matches any defined
                // enumeration value, so any integer is accepted.
                this.ReportPropertyChanging("ChannelTypeEnumID");
                this._ChannelTypeEnumID = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("ChannelTypeEnumID");
            }
        }
        private global::System.Int32 _ChannelTypeEnumID;
        // <summary>
        // No Metadata Documentation available.
        // </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Double Maximum {
            get {
                return this._Maximum;
            }
            set {
                // Maximum and Minimum are set independently with no ordering check: CreateChannel
                // with maximum 10 and minimum 20 stores both values unchanged.
                this.ReportPropertyChanging("Maximum");
                this._Maximum = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Maximum");
            }
        }
        private global::System.Double _Maximum;
        // <summary>
        // No Metadata Documentation available.
        // </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Double Minimum {
            get {
                return this._Minimum;
            }
            set {
                // Like Maximum, this raises both notifications even when the value is unchanged.
                this.ReportPropertyChanging("Minimum");
                this._Minimum = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Minimum");
            }
        }
        private global::System.Double _Minimum;
        // <summary>
        // No Metadata Documentation available.
        // </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_Channel_0", "Dataset")]
        public Dataset Dataset {
            get {
                // Resolves the single related Dataset through FK_Channel_0; yields null when no
                // Dataset is attached.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Dataset>("MTDBModel.FK_Channel_0", "Dataset").Value;
            }
            set {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Dataset>("MTDBModel.FK_Channel_0", "Dataset").Value = value;
            }
        }
        // <summary>
        // No Metadata Documentation available.
        // </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<Dataset> DatasetReference {
            get {
                // Returns the reference object itself so callers can reach the related key or load
                // the Dataset without touching Value.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Dataset>("MTDBModel.FK_Channel_0", "Dataset");
            }
            set {
                // A null assignment is ignored, so the reference cannot be removed through this
                // setter; a non-null one is installed as the channel's Dataset link.
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Dataset>("MTDBModel.FK_Channel_0", "Dataset", value);
                }
            }
        }

    }
}
