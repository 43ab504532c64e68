/*
 * Stores a collection of objects as GZip-compressed BinaryFormatter byte arrays, where an object's
 * key is its index in that list. StoreObject appends and serializes objects, and FetchObject
 * lazily deserializes bytes into a parallel object cache. Reports also get a second key space
 * through graphKeys. The helper itself is serialized as a whole, but its object cache is not, so
 * after loading it is rebuilt as an all-null list sized to SerializedBytes and filled on demand.
 * Deserialize loads a helper from bytes and returns its last stored object.
 */
using LORRIRIA.Reports.Alarms;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LORRIRIA.Helper_Classes
{
    [Serializable()]
    public class ByteBinSerializerHelper : ISerializerDestination
    {
        /// <summary>
        /// This cache runs parallel to SerializedBytes. Because it is not serialized, it is null
        /// after the helper itself is deserialized, and each method that needs it recreates it
        /// filled with nulls.
        /// </summary>
        [NonSerialized]
        List<object> _serializedObjects;
        /// <summary>
        /// Holds the object-list index of each stored MTReport, in storing order. FetchReportByKey
        /// takes a position in this list.
        /// </summary>
        List<int> graphKeys = new List<int>();

        /// <summary>
        /// Event handlers are not serialized with the helper.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler<ReportSavedEventArgs> ReportSaved;

        public ByteBinSerializerHelper()
        {
            this.SerializedBytes = new List<byte[]>();
            this._serializedObjects = new List<object>();
        }

        public List<object> SerializedObjects
        {
            get
            {
                return this._serializedObjects;
            }
        }

        public List<byte[]> SerializedBytes { get; private set; }

        public int ReportCount
        {
            get
            {
                return this.graphKeys.Count;
            }
        }

        /// <summary>
        /// Re-serializes a report at its existing index, then raises ReportSaved. The report must
        /// already be stored.
        /// </summary>
        public void UpdateReport(LORRIRIA.Reports.MTReport report)
        {
            this.SerializedBytes[this.SerializedObjects.IndexOf(report)] = this.DoSerialize(report);
            this.OnReportSaved(report);
        }

        public long StoreObject(LORRIRIA.Reports.IReportModifications o)
        {
			if (this._serializedObjects == null)
            {
                this._serializedObjects = new List<object>(new object[this.SerializedBytes.Count]);
			}
			// A modified object that is already present is re-serialized in place, and the general
			// overload then returns its existing index.
			if (this.SerializedObjects.Contains(o) && o.Modified)
            {
                this.SerializedBytes[this.SerializedObjects.IndexOf(o)] = this.DoSerialize(o);
			}
            // The cast to object selects the general overload rather than this one, which avoids
            // recursion.
            long index = this.StoreObject(o as object);

			if (o is LORRIRIA.Reports.MTReport)
			{
                this.graphKeys.Add((int)index);
			}
			return index;            
        }

        /// <summary>
        /// Objects already present return their existing index without being re-serialized. A new
        /// object takes the next index: with three objects stored, it goes to index 3, and a null
        /// placeholder added to SerializedBytes is replaced by its bytes.
        /// </summary>
        public long StoreObject(object o)
        {
            if (this._serializedObjects == null)
            {
                this._serializedObjects = new List<object>(new object[this.SerializedBytes.Count]);
            }
            if (this.SerializedObjects.Contains(o))
            {
                return this.SerializedObjects.IndexOf(o);
            }

            this.SerializedObjects.Add(o);
            this.SerializedBytes.Add(null);
            this.SerializedBytes[this.SerializedObjects.IndexOf(o)] = this.DoSerialize(o);
            return this.SerializedObjects.IndexOf(o);
        }

        /// <summary>
        /// On first access, fills the cache slot for a key from its bytes; later calls return that
        /// same instance. A key outside the list throws.
        /// </summary>
        private object FetchObject(long key)
        {
            if (this._serializedObjects == null)
            {
                this._serializedObjects = new List<object>(new object[this.SerializedBytes.Count]);
            }
            if (this.SerializedObjects[(int)key] == null)
            {
                object item = this.DeserializeFromFile(this.SerializedBytes[(int)key]);
                this.SerializedObjects[(int)key] = item;
            }
            return this.SerializedObjects[(int)key];
        }

        public LORRIRIA.Reports.DSViewStates.ViewStateBase FetchDSVS(long key)
        {
            return (LORRIRIA.Reports.DSViewStates.ViewStateBase)this.FetchObject(key);
        }

        public LORRIRIA.Reports.MTReport FetchReport(long key)
        {
            LORRIRIA.Reports.MTReport result = (LORRIRIA.Reports.MTReport)this.FetchObject((int)key);
            // Each fetched report is marked with the collection destination and this helper as its
            // saver.
            result.LastSaveDestination = LORRIRIA.Reports.SaveDestination.Collection;
            result.CollectionSaver = this;
            return result;
        }

        public LORRIRIA.Reports.MTReport FetchReportByKey(long key)
        {
            // Here the key is a report number. For example, key 1 reads graphKeys[1], the object
            // index of the second stored report, and that report number is written back as
            // DatabaseKey.
            LORRIRIA.Reports.MTReport result = this.FetchReport(this.graphKeys[(int)key]);
            result.DatabaseKey = key;
            return result;
        }

        public LORRIRIA.Reports.DataViewChildrenCollection FetchChildrenCollection(long key)
        {
            return (LORRIRIA.Reports.DataViewChildrenCollection)this.FetchObject(key);
        }

        public VelleNix.Dataset FetchDataset(long key)
        {
            // Datasets are stored as DatasetAlarmsStore objects and rebuilt through
            // GetPopulatedDataset.
            var dks = (DatasetAlarmsStore)this.FetchObject(key);
            return dks.GetPopulatedDataset();
        }

        public static object Deserialize(byte[] inBytes)
        {
            ByteBinSerializerHelper result;
            using (var ms = new System.IO.MemoryStream(inBytes))
            {
                using (System.IO.Compression.GZipStream gs = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Decompress, false))
                {
                    System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bin = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    ByteBinSerializerHelper obj = (ByteBinSerializerHelper)bin.Deserialize(gs);
                    ms.Close();
                    result = obj;
                }
            }
            return result.DoDeserialize();
        }

        public object DoDeserialize()
        {
            // Discards any cached objects so each is read fresh from its bytes. For an empty
            // helper the index becomes -1 and the fetch throws.
            this._serializedObjects = new List<object>(new object[this.SerializedBytes.Count]);
            return this.FetchObject(this.SerializedObjects.Count - 1);
        }

        private byte[] DoSerialize(object set)
        {
            using (var ms = new System.IO.MemoryStream())
            {
                using (System.IO.Compression.GZipStream gs = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Compress, false))
                {
                    // Writing and reading register the same surrogate for
                    // DataViewChildrenCollection and pass this helper as streaming context, so
                    // both sides must be kept in step.
                    var selector = SerializerHelper.GetSurrogateSelector(this);
                    selector.AddSurrogate(typeof(LORRIRIA.Reports.DataViewChildrenCollection), 
                        new System.Runtime.Serialization.StreamingContext(System.Runtime.Serialization.StreamingContextStates.All, this),
                        new DataViewChildrenCollectionSurrogate());

                    var bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter(selector, 
                        new System.Runtime.Serialization.StreamingContext(System.Runtime.Serialization.StreamingContextStates.File, this));
                    bf.Serialize(gs, set);
                    // Closing the GZip stream flushes its final block into the memory stream
                    // before ToArray; reading the array earlier would give truncated data.
                    gs.Close();
                    return ms.ToArray();
                }
            }
        }

        public object DeserializeFromFile(byte[] datastream)
        {
            using (var ms = new System.IO.MemoryStream(datastream))
            {
                using (System.IO.Compression.GZipStream gs = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Decompress, false))
                {
                    var selector = SerializerHelper.GetSurrogateSelector(this);
                    selector.AddSurrogate(typeof(LORRIRIA.Reports.DataViewChildrenCollection),
                        new System.Runtime.Serialization.StreamingContext(System.Runtime.Serialization.StreamingContextStates.All, this),
                        new DataViewChildrenCollectionSurrogate());

                    // Unlike writing, reading resolves types through the given binder and uses
                    // simple assembly names.
                    var sb = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter(selector,
                        new System.Runtime.Serialization.StreamingContext(System.Runtime.Serialization.StreamingContextStates.File, this))
                    {
                        AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple,
                        Binder = new VelleNix.BinderToValidondlyDLL4()
                    };
                    object result = sb.Deserialize(gs);
                    ms.Close(); return result;

                }
            }
        }

        private void OnReportSaved(LORRIRIA.Reports.MTReport report)
        {
            // Copying the handler to a local means that a handler removed between the check and
            // the call cannot cause a null invocation.
            EventHandler<ReportSavedEventArgs> handler = this.ReportSaved;
            if (handler != null)
            {
                handler(this, new ReportSavedEventArgs(report));
            }
        }
    }
}
