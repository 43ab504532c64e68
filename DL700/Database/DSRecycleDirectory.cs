/*
 * Maps the DSRecycleDirectory entity, a DSDirectory subtype with no extra members; the factory
 * copies its five arguments into the inherited scalar properties, and related datasets, parent and
 * children stay empty until set separately.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
namespace LORRIRIA.Database
{
    [DataContract(IsReference=true)]
    [Serializable()]
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="DSRecycleDirectory")]
    public class DSRecycleDirectory : DSDirectory
    {
        public static DSRecycleDirectory CreateDSRecycleDirectory(long directoryID, long parentID, string name, long specialFolder, bool isReadOnly)
        {
            return new DSRecycleDirectory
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
