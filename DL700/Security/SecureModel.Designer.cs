using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

[assembly: EdmSchemaAttribute()]
[assembly: EdmRelationshipAttribute("SecureModel", "FK_User_0", "Group", System.Data.Metadata.Edm.RelationshipMultiplicity.One, typeof(LORRIRIA.Security.Group), "User", System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(LORRIRIA.Security.User))]

namespace LORRIRIA.Security
{
    /// <summary>A group of users; Permissions holds the group's UserPermissions flags.</summary>
    [EdmEntityTypeAttribute(NamespaceName="SecureModel", Name="Group")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class Group : EntityObject
    {
        private long _GroupID;
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public long GroupID
        {
            get { return _GroupID; }
            set { if (_GroupID != value) { ReportPropertyChanging("GroupID"); _GroupID = StructuralObject.SetValidValue(value); ReportPropertyChanged("GroupID"); } }
        }

        private string _GroupName;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string GroupName
        {
            get { return _GroupName; }
            set { ReportPropertyChanging("GroupName"); _GroupName = StructuralObject.SetValidValue(value, false); ReportPropertyChanged("GroupName"); }
        }

        private long _Permissions;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public long Permissions
        {
            get { return _Permissions; }
            set { ReportPropertyChanging("Permissions"); _Permissions = StructuralObject.SetValidValue(value); ReportPropertyChanged("Permissions"); }
        }

        [EdmRelationshipNavigationPropertyAttribute("SecureModel", "FK_User_0", "User")]
        public EntityCollection<User> Users
        {
            get { return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<User>("SecureModel.FK_User_0", "User"); }
        }
    }

    /// <summary>A named value of the security database (e.g. the trial's start).</summary>
    [EdmEntityTypeAttribute(NamespaceName="SecureModel", Name="Property")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class Property : EntityObject
    {
        private long _PropertyID;
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public long PropertyID
        {
            get { return _PropertyID; }
            set { if (_PropertyID != value) { ReportPropertyChanging("PropertyID"); _PropertyID = StructuralObject.SetValidValue(value); ReportPropertyChanged("PropertyID"); } }
        }

        private string _PropertyName;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string PropertyName
        {
            get { return _PropertyName; }
            set { ReportPropertyChanging("PropertyName"); _PropertyName = StructuralObject.SetValidValue(value, false); ReportPropertyChanged("PropertyName"); }
        }

        private string _PropertyValue;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string PropertyValue
        {
            get { return _PropertyValue; }
            set { ReportPropertyChanging("PropertyValue"); _PropertyValue = StructuralObject.SetValidValue(value, false); ReportPropertyChanged("PropertyValue"); }
        }
    }
}
