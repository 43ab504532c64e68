/*
 * Maps the DSHiddenRoot entity, a DSDirectory subtype that adds no members of its own; its factory
 * sets the five inherited scalar properties and leaves every relationship unset until it is
 * assigned through the relationship manager.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
namespace LORRIRIA.Database
{
    [DataContract(IsReference=true)]
    [Serializable()]
    [EdmEntityTypeAttribute(NamespaceName="MTDBModel", Name="DSHiddenRoot")]
    public class DSHiddenRoot : DSDirectory
    {
        public static DSHiddenRoot CreateDSHiddenRoot(long directoryID, long parentID, string name, long specialFolder, bool isReadOnly)
        {
            return new DSHiddenRoot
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
