/*
 * Serialization surrogates for DataViewChildrenCollection. The first surrogate stores the
 * collection's children as ids obtained from the ISerializerDestination carried in the
 * StreamingContext. It stores the date range as a byte blob. On reading it fetches each child back
 * by id and copies the date range into a new collection. The Three variant writes and restores
 * only the date range, so a collection read through it has no children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using static VelleNix.Device;
using VelleNix.Units;
using MTCommon;
using System.Data.Entity;
using System.IO;
using LORRIRIA.Reports.Alarms;
using Microsoft.Win32;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Database;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Reports;

namespace LORRIRIA {
    /// <summary>
    /// Surrogate for DataViewChildrenCollectionData
    /// </summary>
    sealed class DataViewChildrenCollectionSurrogate : ISerializationSurrogate
    {
        public void GetObjectData(Object obj, SerializationInfo info, StreamingContext context)
        {
            DataViewChildrenCollection cd = obj as DataViewChildrenCollection;

            // context.Context must be an ISerializerDestination. Each child is stored there and
            // replaced by the returned id, and ToArray makes all the stores happen at this point.
            long[] datas = cd.Select((p) => { return (context.Context as ISerializerDestination).StoreObject(p); }).ToArray();

            // Create a Date Range VM
            List<LORRIRIA.Reports.Grid.DateRangeViewModel> dates = new List<Reports.Grid.DateRangeViewModel>();
            // The single date range model is wrapped in a list, which is the shape SetObjectData
            // casts the blob back to.
            dates.Add(cd.DateRangeVM);

            info.AddValue("Values", datas);
            info.AddValue("DateRangeVM", SerializerHelper.SerializeToDB(dates));

        }

        public object SetObjectData(Object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
           DataViewChildrenCollection cd =new DataViewChildrenCollection();
            List<LORRIRIA.Reports.Grid.DateRangeViewModel> dates = new List<Reports.Grid.DateRangeViewModel>();
            SerializationInfoEnumerator enumerator = info.GetEnumerator();
            // Entries are matched by name as the enumerator yields them, so a missing entry is
            // simply skipped. Without DateRangeVM the list stays empty and the time fields keep
            // the collection's defaults.
            while (enumerator.MoveNext()) {
                SerializationEntry s = enumerator.Current;
                switch (s.Name) {
                    case "Values":
                        long[] ids = (info.GetValue("Values", typeof(long[])) as long[]);
                        // Each stored id is turned back into a child through FetchDSVS on the
                        // ISerializerDestination in the context.
                        cd.AddMany(ids.Select((p) => { return (context.Context as ISerializerDestination).FetchDSVS(p); }));
                        break;
                    case "DateRangeVM":
                        // If the blob does not deserialize to a List<DateRangeViewModel>, as
                        // yields null and the date fields below are not set.
                        dates = SerializerHelper.DeserializeFromDB(info.GetValue("DateRangeVM", typeof(byte[])) as byte[]) as List<DateRangeViewModel>;
                        break;
                }
            }
            if(dates !=null) {
                // Every element overwrites the same three fields, so the last one wins; saving
                // writes exactly one element.
                foreach(DateRangeViewModel vm in dates) {
                    cd.StartTime = vm.StartDate;
                    cd.EndTime = vm.EndDate;
                    cd.TimeVisibility = vm.Visible;
                }
            }
            
            return cd;
        }
    }

    /// <summary>
    /// Surrogate for DataViewChildrenCollection( Multi File 3)
    /// </summary>
    sealed class DataViewChildrenCollectionSurrogateThree : ISerializationSurrogate {
        public void GetObjectData(Object obj, SerializationInfo info, StreamingContext context) {
            DataViewChildrenCollection cd = obj as DataViewChildrenCollection;

            // Create a Date Range VM
            List<LORRIRIA.Reports.Grid.DateRangeViewModel> dates = new List<Reports.Grid.DateRangeViewModel>();
            dates.Add(cd.DateRangeVM);

            // No children are written here, only the date range blob, so children are not restored
            // on reading.
            info.AddValue("DateRangeVM", SerializerHelper.SerializeToDB(dates));

        }

        public object SetObjectData(Object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector) {
            DataViewChildrenCollection cd = new DataViewChildrenCollection();
            List<LORRIRIA.Reports.Grid.DateRangeViewModel> dates = new List<Reports.Grid.DateRangeViewModel>();
            SerializationInfoEnumerator enumerator = info.GetEnumerator();
            while (enumerator.MoveNext()) {
                SerializationEntry s = enumerator.Current;
                switch (s.Name) {
                    case "DateRangeVM":
                        dates = SerializerHelper.DeserializeFromDB(info.GetValue("DateRangeVM", typeof(byte[])) as byte[]) as List<DateRangeViewModel>;
                        break;
                }
            }
            if (dates != null) {
                foreach (DateRangeViewModel vm in dates) {
                    cd.StartTime = vm.StartDate;
                    cd.EndTime = vm.EndDate;
                    cd.TimeVisibility = vm.Visible;
                }
            }

            return cd;
        }
    }
}
