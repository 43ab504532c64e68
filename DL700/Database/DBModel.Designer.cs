using System.Data.Metadata.Edm;
using System.Data.Objects.DataClasses;

// The relationships of the MTDB model (DBModels.DBModel.csdl), for the entity classes of LORRIRIA.Database.
[assembly: EdmRelationshipAttribute("MTDBModel", "FK_Report_0", "Collection", RelationshipMultiplicity.One, typeof(LORRIRIA.Database.Collection), "Report", RelationshipMultiplicity.Many, typeof(LORRIRIA.Database.Report), true)]
[assembly: EdmRelationshipAttribute("MTDBModel", "RPTDirectoryReport", "RPTDirectory", RelationshipMultiplicity.One, typeof(LORRIRIA.Database.RPTDirectory), "Report", RelationshipMultiplicity.Many, typeof(LORRIRIA.Database.Report), true)]
[assembly: EdmRelationshipAttribute("MTDBModel", "FK_Report_01", "Report_Data", RelationshipMultiplicity.One, typeof(LORRIRIA.Database.Report_Data), "Report", RelationshipMultiplicity.Many, typeof(LORRIRIA.Database.Report), true)]
[assembly: EdmRelationshipAttribute("MTDBModel", "FK_Directory_0", "Directory", RelationshipMultiplicity.One, typeof(LORRIRIA.Database.Directory), "Directory1", RelationshipMultiplicity.Many, typeof(LORRIRIA.Database.Directory), true)]
[assembly: EdmRelationshipAttribute("MTDBModel", "DSDirectoryDataset", "DSDirectory", RelationshipMultiplicity.One, typeof(LORRIRIA.Database.DSDirectory), "Dataset", RelationshipMultiplicity.Many, typeof(LORRIRIA.Database.Dataset), true)]
[assembly: EdmRelationshipAttribute("MTDBModel", "FK_Dataset_0", "Dataset_Data", RelationshipMultiplicity.One, typeof(LORRIRIA.Database.Dataset_Data), "Dataset", RelationshipMultiplicity.Many, typeof(LORRIRIA.Database.Dataset), true)]
[assembly: EdmRelationshipAttribute("MTDBModel", "FK_DatasetViewState_0", "Dataset", RelationshipMultiplicity.ZeroOrOne, typeof(LORRIRIA.Database.Dataset), "DatasetViewState", RelationshipMultiplicity.Many, typeof(LORRIRIA.Database.DatasetViewState), true)]
[assembly: EdmRelationshipAttribute("MTDBModel", "FK_Annotations_0", "DatasetViewState", RelationshipMultiplicity.One, typeof(LORRIRIA.Database.DatasetViewState), "Annotation", RelationshipMultiplicity.Many, typeof(LORRIRIA.Database.Annotation), true)]
[assembly: EdmRelationshipAttribute("MTDBModel", "FK_RealTimePoints_0", "Dataset", RelationshipMultiplicity.One, typeof(LORRIRIA.Database.Dataset), "RealTimePoint", RelationshipMultiplicity.Many, typeof(LORRIRIA.Database.RealTimePoint), true)]
[assembly: EdmRelationshipAttribute("MTDBModel", "FK_Channel_0", "Dataset", RelationshipMultiplicity.One, typeof(LORRIRIA.Database.Dataset), "Channel", RelationshipMultiplicity.Many, typeof(LORRIRIA.Database.Channel))]
[assembly: EdmRelationshipAttribute("MTDBModel", "Assoc_DSVSCollection", "Collection", RelationshipMultiplicity.Many, typeof(LORRIRIA.Database.Collection), "DatasetViewState", RelationshipMultiplicity.Many, typeof(LORRIRIA.Database.DatasetViewState))]
