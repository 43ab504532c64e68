using VelleNix;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports;
using LORRIRIA.Reports.DSViewStates;
using System.Collections.ObjectModel;

namespace LORRIRIA;

/// <summary>
/// Caches <see cref="LORRIRIA"/> <see cref="VelleNix.Dataset"/>s, data views, collection children and reports, and holds the open collections and file reports.
/// </summary>
internal static class DBTables
{
    /// <summary>
    /// One store per kind of item, created once per process. The properties below return these same
    /// instances, so every caller shares one cache per kind.
    /// </summary>
    private static readonly DatasetFetcherStore DatasetAgent = new DatasetFetcherStore();
    private static readonly DataViewFetcherStore DataViewAgent = new DataViewFetcherStore();
    private static readonly CollectionChildrenFetcherStore CollectionChildrenAgent = new CollectionChildrenFetcherStore();
    private static readonly ReportFetcherStore ReportAgent = new ReportFetcherStore();

    public static DatasetFetcherStore Dataset => DatasetAgent;
    public static DataViewFetcherStore DataView => DataViewAgent;
    public static CollectionChildrenFetcherStore ChildrenCollection => CollectionChildrenAgent;
    public static ReportFetcherStore Report => ReportAgent;

    /// <summary>
    /// Returns an ObservableCollection consisting of all the opened .dl4z files.
    /// </summary>
    public static ObservableCollection<MTReportCollection> OpenCollections { get; } = [];

    public static ObservableCollection<MTReport> OpenFileReports { get; } = [];
}

/// <summary>
/// A store for opening and caching <see cref="LORRIRIA.Reports.DataViewChildrenCollection"/> children collections and storing them in a collection.
/// </summary>
internal sealed class CollectionChildrenFetcherStore : DataFetcherStore<DataViewChildrenCollection>
{
    /// <summary>
    /// Reads one children collection by id. It throws when no collection has that id, because
    /// GetDataViewChildrenCollection uses First.
    /// </summary>
    protected override DataViewChildrenCollection GetItemFromDatabase(long itemId)
    {
        return MTDB.GetDataViewChildrenCollection(itemId);
    }

    /// <summary>
    /// Returns the key the collection got or already had. The collection's own DatabaseKey is set
    /// to the same value.
    /// </summary>
    protected override long PutItemToDatabase(DataViewChildrenCollection item)
    {
        return MTDB.ImportDataViewChildrenCollection(item);
    }
}

/// <summary>
/// A store for opening and caching <see cref="LORRIRIA.Reports.DSViewStates.ViewStateBase"/> DataViews and storing them in a collection.
/// </summary>
internal sealed class DataViewFetcherStore : DataFetcherStore<ViewStateBase>
{
    /// <summary>
    /// Returns null when no view state has that id or when the view's dataset lies in the dataset
    /// recycle bin.
    /// </summary>
    protected override ViewStateBase GetItemFromDatabase(long itemId)
    {
        return MTDB.GetDatasetViewState(itemId);
    }

    protected override long PutItemToDatabase(ViewStateBase item)
    {
        return MTDB.ImportViewState(item);
    }
}

/// <summary>
/// A store for opening and caching <see cref="VelleNix.Dataset"/> Datasets and storing them in a collection.
/// </summary>
internal sealed class DatasetFetcherStore : DataFetcherStore<VelleNix.Dataset>
{
    /// <summary>
    /// Returns null when no dataset has that id or when it lies in the dataset recycle bin.
    /// </summary>
    protected override VelleNix.Dataset GetItemFromDatabase(long itemId)
    {
        return MTDB.GetDatasetByID(itemId);
    }

    /// <summary>
    /// A null folder means the dataset root. If a byte-identical dataset is already stored, its
    /// existing key is returned and nothing is added.
    /// </summary>
    protected override long PutItemToDatabase(VelleNix.Dataset item)
    {
        return MTDB.ImportDataset(item, null);
    }
}
