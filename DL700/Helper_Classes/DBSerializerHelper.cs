using System;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// Routes objects to the matching MTDB import by runtime type and returns the key it gives; the
    /// Fetch methods read objects back by that key.
    /// </summary>
    public class DBSerializerHelper : ISerializerDestination
    {
        /// <summary>
        /// Stores an LORRIRIA/MT object inside MTDB
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public Int64 StoreObject(object o)
        {
            // Type checks come before the null check because "is" is false for null, so null falls
            // through all of them.
            if (o is LORRIRIA.Reports.DSViewStates.ViewStateBase)
                return MTDB.ImportViewState(o as LORRIRIA.Reports.DSViewStates.ViewStateBase);
            if (o is LORRIRIA.Reports.MTReport)
                return MTDB.ImportReport(o as LORRIRIA.Reports.MTReport);
            if (o is LORRIRIA.Reports.DataViewChildrenCollection)
                return MTDB.ImportDataViewChildrenCollection(o as LORRIRIA.Reports.DataViewChildrenCollection);
            if (o is VelleNix.Dataset)
            {
                return MTDB.ImportDataset(o as VelleNix.Dataset, null);
            }

            // A null object is reported as -1 instead of throwing, which also keeps o.GetType()
            // below from running on null.
            if (o == null)
                return -1;

            // Any other type throws NotSupportedException naming its runtime type.
            throw new NotSupportedException(String.Format(Properties.ExceptionsRes.UnrecognizedTypeFormat, o.GetType()));
        }

        /// <summary>
        /// Retrieves a view state object from the DB
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public LORRIRIA.Reports.DSViewStates.ViewStateBase FetchDSVS(Int64 key)
        {
            return DBTables.DataView.Fetch(key);
        }

        /// <summary>
        /// Retrieves a LORRIRIA Report object from the DB
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public LORRIRIA.Reports.MTReport FetchReport(Int64 key)
        {
            return DBTables.Report.Fetch(key);
        }


        /// <summary>
        /// Retrieves a view state children object from the DB
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public LORRIRIA.Reports.DataViewChildrenCollection FetchChildrenCollection(Int64 key)
        {
            return DBTables.ChildrenCollection.Fetch(key);
        }

        public VelleNix.Dataset FetchDataset(Int64 key)
        {
            return DBTables.Dataset.Fetch(key);
        }
    }
}
