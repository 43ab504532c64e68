/*
 * Maps the DSSearchDirectory entity, a DSDirectory subtype with no extra members; the factory only
 * assigns the five inherited scalars, so relationships such as Datasets are empty until populated
 * through the relationship manager.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
namespace LORRIRIA.Database
{
    [DataContract(IsReference=true)]
    [Serializable()]
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="DSSearchDirectory")]
    public class DSSearchDirectory : DSDirectory
    {
        public static DSSearchDirectory CreateDSSearchDirectory(long directoryID, long parentID, string name, long specialFolder, bool isReadOnly)
        {
            return new DSSearchDirectory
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
