/*
 * Defines the abstract base entity for the directory tree: every directory has a key, a ParentID,
 * a name, a SpecialFolder value and a read-only flag, and DSDirectory and RPTDirectory extend it.
 * The tree is held by one self-referencing association, FK_Directory_0, whose Directory role is
 * the parent and whose Directory1 role holds the children, so Parent, ParentReference and Children
 * are three views of the same relationship. Scalar setters report changes to the Entity Framework
 * tracker before and after storing.
 */
using System;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;
namespace LORRIRIA.Database
{
    /// <summary>
    /// KnownType lists only the direct subclasses; the deeper DSDirectory subtypes are declared on
    /// DSDirectory itself.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(DSDirectory))]
    [KnownType(typeof(RPTDirectory))]
    [Serializable()]
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="Directory")]
    public abstract class Directory : EntityObject
    {
        [DataMember()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public global::System.Int64 DirectoryID
        {
            get
            {
                return _DirectoryID;
            }
            set
            {
                // As in the other entities, only the key setter ignores a repeated value; the rest
                // always raise change notifications.
                if (_DirectoryID != value)
                {
                    this.ReportPropertyChanging("DirectoryID");
                    this._DirectoryID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("DirectoryID");
                }
            }
        }
        private global::System.Int64 _DirectoryID;
        [DataMember()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.Int64 ParentID
        {
            get
            {
                return _ParentID;
            }
            set
            {
                // ParentID is non-nullable, so even a root directory must carry some value here;
                // this setter does not touch the Parent reference.
                this.ReportPropertyChanging("ParentID");
                this._ParentID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("ParentID");
            }
        }
        private global::System.Int64 _ParentID;
        [DataMember()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.String Name
        {
            get
            {
                return _Name;
            }
            set
            {
                this.ReportPropertyChanging("Name");
                // A null name throws rather than being stored, because SetValidValue is told the
                // column is not nullable.
                this._Name = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Name");
            }
        }
        private global::System.String _Name;
        [DataMember()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.Int64 SpecialFolder
        {
            get
            {
                return _SpecialFolder;
            }
            set
            {
                this.ReportPropertyChanging("SpecialFolder");
                // SpecialFolder is a non-nullable long passed through unchanged; the class
                // attaches no meaning to its values.
                this._SpecialFolder = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("SpecialFolder");
            }
        }
        private global::System.Int64 _SpecialFolder;
        [DataMember()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.Boolean IsReadOnly
        {
            get
            {
                return _IsReadOnly;
            }
            set
            {
                this.ReportPropertyChanging("IsReadOnly");
                this._IsReadOnly = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IsReadOnly");
            }
        }
        private global::System.Boolean _IsReadOnly;
        
        [DataMember()]
        [SoapIgnore()]
        [XmlIgnore()]
        [EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_Directory_0", "Directory1")]
        public EntityCollection<Directory> Children
        {
            get
            {
                // Children reads the Directory1 end of FK_Directory_0, which is typed as the
                // abstract Directory, so entries can be any subclass; a null assignment is
                // ignored.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Directory>("MTDBModel.FK_Directory_0", "Directory1");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Directory>("MTDBModel.FK_Directory_0", "Directory1", value);
                }
            }
        }
        
        [DataMember()]
        [SoapIgnore()]
        [XmlIgnore()]
        [EdmRelationshipNavigationPropertyAttribute("MTDBModel", "FK_Directory_0", "Directory")]
        public Directory Parent
        {
            get
            {
                // Parent is the opposite Directory end of the same association; it yields null
                // when no parent is related or loaded, and assigning null removes the link.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Directory>("MTDBModel.FK_Directory_0", "Directory").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Directory>("MTDBModel.FK_Directory_0", "Directory").Value = value;
            }
        }
        [DataMember()]
        [Browsable(false)]
        public EntityReference<Directory> ParentReference
        {
            get
            {
                // The reference object itself, for loading the parent or reading its key; a null
                // assignment is ignored.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Directory>("MTDBModel.FK_Directory_0", "Directory");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Directory>("MTDBModel.FK_Directory_0", "Directory", value);
                }
            }
        }
    }
}
