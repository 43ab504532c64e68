/*
 * Maps the MTDBModel DSDirectory entity, a Directory subtype whose instances own a collection of
 * Dataset entities. The factory fills the scalar properties inherited from Directory, and Datasets
 * reads and replaces the related set through the entity's relationship manager using the
 * DSDirectoryDataset association.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;
namespace LORRIRIA.Database
{
    /// <summary>
    /// The KnownType list lets the data contract serializer accept the four subclasses wherever a
    /// DSDirectory is declared, so a new subclass has to be added here too.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(DSHiddenRoot))]
    [KnownType(typeof(DSRecycleDirectory))]
    [KnownType(typeof(DSRootDirectory))]
    [KnownType(typeof(DSSearchDirectory))]
    [Serializable()]
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="DSDirectory")]
    public class DSDirectory : Directory
    {
        public static DSDirectory CreateDSDirectory(long directoryID, long parentID, string name, long specialFolder, bool isReadOnly)
        {
            return new DSDirectory
            {
                DirectoryID = directoryID,
                ParentID = parentID,
                Name = name,
                SpecialFolder = specialFolder,
                IsReadOnly = isReadOnly
            };
        }
        
        [DataMember()]
        [SoapIgnore()]
        [XmlIgnore()]
        [EdmRelationshipNavigationPropertyAttribute("MTDBModel", "DSDirectoryDataset", "Dataset")]
        public EntityCollection<Dataset> Datasets
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Dataset>("MTDBModel.DSDirectoryDataset", "Dataset");
            }
            set
            {
                // A null assignment is ignored, so the existing related collection stays attached.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Dataset>("MTDBModel.DSDirectoryDataset", "Dataset", value);
                }
            }
        }
    }
}
