/*
 * Maps the DSRootDirectory entity, a DSDirectory subtype with no extra members; the factory sets
 * the five inherited scalar properties, and ParentID must still be given a value because the base
 * mapping marks it non-nullable.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
namespace LORRIRIA.Database
{
    [DataContract(IsReference=true)]
    [Serializable()]
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="DSRootDirectory")]
    public class DSRootDirectory : DSDirectory
    {
        public static DSRootDirectory CreateDSRootDirectory(long directoryID, long parentID, string name, long specialFolder, bool isReadOnly)
        {
            return new DSRootDirectory
            {
                DirectoryID = directoryID,
                ParentID = parentID,
                Name = name,
                SpecialFolder = specialFolder,
                IsReadOnly = isReadOnly
            };
        }
    }
}
