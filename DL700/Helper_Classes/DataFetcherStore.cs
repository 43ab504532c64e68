using System;
using System.Collections.Generic;
using System.Linq;
using VelleNix;
using LORRIRIA.Properties;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// Responsible for fetching classes from the db
    /// </summary>
    internal abstract class DataFetcherStore<T> where T : IHaveDatabaseKey
    {
        /// <summary>
        /// Weak references let the collector reclaim cached objects. Entries for collected objects
        /// stay in the dictionary until they are replaced or purged.
        /// </summary>
        private Dictionary<long, WeakReference> _fetchedObjects = new Dictionary<long, WeakReference>();

        /// <summary>
        /// List of all objects who are still alive in memory or have a strong reference to them
        /// </summary>
        public IEnumerable<T> LoadedItems
        {
            get
            {
                // Dead entries are skipped, so the result can be shorter than the dictionary.
                return _fetchedObjects.Values.Where(x => x.IsAlive).Select((item) => (T)item.Target);
            }
        }

        /// <summary>
        /// Puts something into the database
        /// </summary>
        /// <param name="item">item that should be put</param>
        public void Put(T item)
        {
            DebugOut.WriteLine(DebugLevel.Verbose, string.Format("Adding {0} to fetch store {1}", item, typeof(T)));

            long newKey = PutItemToDatabase(item);

            // The cache is keyed on DatabaseKey, so the new key has to be written back before
            // Update files the item.
            item.DatabaseKey = newKey;

            Update(item);
        }

        /// <summary>
        /// Retrieves a certain object from the database when an object key is known
        /// </summary>
        /// <param name="searchFor">object to search for</param>
        /// <returns>requested object</returns>
        public T Fetch(IHaveDatabaseKey searchFor)
        {
            return Fetch(searchFor.DatabaseKey);
        }

        /// <summary>
        /// Returns an object from the database corresponding to the given key
        /// </summary>
        /// <param name="key">Key of object in database to search for</param>
        /// <returns>Item in the database corresponding to the given key</returns>
        public T Fetch(long key)
        {
            DebugOut.WriteLine(DebugLevel.Verbose, string.Format("Fetching {0} from fetch store with key {1}", typeof(T), key));
            // If we already have a strong reference, use it
            if (_fetchedObjects.ContainsKey(key) && _fetchedObjects[key].IsAlive)
            {
                DebugOut.WriteLine(DebugLevel.Verbose, string.Format("Item was found in cache. Using cached item with key {0}.", key));
                // The object is read back through the weak reference, so the same live instance is
                // returned for repeated fetches of a key.
                return (T)_fetchedObjects[key].Target;
            }

            // Otherwise, we can assume that it's been collected by the gc, and we should retreive it from the database
            DebugOut.WriteLine(DebugLevel.Verbose, string.Format("Item with key {0} wasn't found in cache.  Getting item from database.", key));
            // Reached when the key was never cached or its object has been collected.
            T fetchedValue = GetItemFromDatabase(key);

            // A null from the subclass means no row exists. This is reported as an exception
            // rather than returned.
            if (fetchedValue == null)
                throw new ArgumentException(ExceptionsRes.UnableToFindItem);

            // Puts the item into the cache
            if (!_fetchedObjects.ContainsKey(key))
                _fetchedObjects.Add(key, new WeakReference(fetchedValue));
            else
                _fetchedObjects[key] = new WeakReference(fetchedValue);

            // Return fetched item from database
            return fetchedValue;
        }

        /// <summary>
        /// Is responsible for retrieving a certain object from the database
        /// </summary>
        /// <param name="databaseKey">database key of the object in question</param>
        /// <returns>object from the database</returns>
        protected abstract T GetItemFromDatabase(long databaseKey);

        /// <summary>
        /// Is responsible for putting an object into the database
        /// </summary>
        /// <param name="item">item that needs to be put into the database</param>
        /// <returns>the database key assigned to the object in question from the database</returns>
        protected abstract long PutItemToDatabase(T item);

        /// <summary>
        /// Purges an item from the cache.  This should be called if an item is deleted from the database
        /// </summary>
        /// <param name="item">Item to remove from the cache</param>
        public void Purge(T item)
        {
            // Purge looks the item up by its current key, so the item must still carry the key it
            // was cached under.
            if (!_fetchedObjects.ContainsKey(item.DatabaseKey))
                return;

            _fetchedObjects.Remove(item.DatabaseKey);
        }

        /// <summary>
        /// Adds or replaces the entry for the item's key. A different instance with the same key
        /// replaces the earlier one, so later fetches return this instance while it is alive.
        /// </summary>
        public void Update(T item)
        {
            if (!_fetchedObjects.ContainsKey(item.DatabaseKey))
                _fetchedObjects.Add(item.DatabaseKey, new WeakReference(item));
            else
                _fetchedObjects[item.DatabaseKey] = new WeakReference(item);
        }
    }
}
