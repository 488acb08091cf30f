/*
 * Stores objects of type T as rows in one SQLite table and exposes them as a list-like, observable
 * collection whose positions map to primary keys. Opening a file either creates a connection or
 * joins a shared, reference-counted one from ConnectionItem.ConnectionList, and Dispose releases
 * it. Reads go through IndexToId, which is rebuilt from the table after every write, so positions
 * always follow the current set of keys. Items read or added that raise PropertyChanged are
 * tracked in ChangedItems until Commit writes them back by ID. Writes run at once and then raise
 * CollectionChanged; the Add and Remove overloads, AddRange and RemoveAt also rebuild IndexToId.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.Collections.Specialized;
using System.Data;
using System.Threading;

namespace Shared.Data.SQLite
{
    public class SQLiteCollection<T> : ICollection<T>, IReadOnlyCollection<T>, INotifyCollectionChanged, INotifyPropertyChanged, IDisposable, System.Collections.ICollection, System.Collections.IList
    {
        public SQLiteCollection()
        {
            Initialize();
        }
        public SQLiteCollection(string filename)
        {
            OpenDatabase(filename);
        }
        public bool OpenDatabase(string filename)
        {
            // Connections are shared per file name, so several collections of different T on one
            // file use one SQLiteConnection.
            var cItem = ConnectionItem.ConnectionList.Find(n => n.FileName == filename);
            if (cItem != null)
            {
                // A type whose schema is already registered on this file is refused, so each table
                // is opened at most once per file.
                if (cItem.Schemas.Contains(SqlHelper.GetSchema(typeof(T))))
                {
                    return false;
                }
            }
            // Initialize and ChangedItems are reset before the connection is chosen, so a
            // collection reopened on another file starts with empty state.
            ChangedItems = new SortedList<long, T>();
            Initialize();
            if (cItem == null)
            {
                // Synchronous mode Normal with an in-memory journal is used for the connection.
                var connection = new SQLiteConnectionStringBuilder()
                {
                    DataSource = filename,
                    SyncMode = SynchronizationModes.Normal,
                    JournalMode = SQLiteJournalModeEnum.Memory
                };
                ConnectionString = connection.ToString();
                Connection = new SQLiteConnection(ConnectionString);
                Connection.Open();

                // The new shared entry starts with a count of one and this type's schema; Dispose
                // decrements the count and closes the connection at zero.
                var item = new ConnectionItem();
                item.Count = 1;
                item.FileName = filename;
                item.Connection = Connection;
                item.Schemas.Add(SqlHelper.GetSchema(typeof(T)));
                ConnectionItem.ConnectionList.Add(item);
            }
            else
            {
                // Joining an existing entry registers this schema and increments the count
                // atomically, so the last Dispose on the file closes it.
                Connection = cItem.Connection;
                cItem.Schemas.Add(SqlHelper.GetSchema(typeof(T)));
                Interlocked.Increment(ref cItem.Count);
            }
            FileName = filename;

            // The position map is loaded only when the table already exists; otherwise false is
            // returned and CreateTable must be called before rows are read.
            if (IsTableExist())
            {
                UpdateIndexToIdMap();
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Maps a zero-based position to the row's primary key, in the order the key query returns
        /// them.
        /// </summary>
        private SortedList<long, long> _indexToId;
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// One PropertyChangedEventArgs per property name, reused on every raise and guarded by
        /// _sysLock.
        /// </summary>
        Dictionary<string, PropertyChangedEventArgs> _eventPropertyChangeArgCache;
        /// <summary>
        /// Sets up the per-type state used by every query builder call; it must run before any
        /// query.
        /// </summary>
        void Initialize()
        {
            _eventPropertyChangeArgCache = new Dictionary<string, PropertyChangedEventArgs>();
            _sysLock = new object();
            _type = typeof(T);
            _tableSchema = SqlHelper.GetSchema(_type);
            _primaryColumnSchema = SqlHelper.GetPrimaryKey(_type);
            _indexToId = new SortedList<long, long>();
        }
        private SortedList<long, long> IndexToId
        {
            get
            {
                return _indexToId;
            }
            set
            {
                _indexToId = value;
            }
        }
        private Type _type;
        private Type type
        {
            set
            {
                this._type = value;
            }
            get
            {
                return this._type;
            }
        }
        private object _sysLock;
        private object sysLock
        {
            set
            {
                this._sysLock = value;
            }
            get
            {
                return _sysLock;
            }
        }
        private TableSchema _tableSchema;
        private TableSchema TableSchema
        {
            set
            {
                this._tableSchema = value;
            }
            get
            {
                return this._tableSchema;
            }
        }
        private bool _isreadonly = false;
        private ColumnSchema _primaryColumnSchema;
        private ColumnSchema PrimaryColumnSchema
        {
            get
            {
                return _primaryColumnSchema;
            }
            set
            {
                this._primaryColumnSchema = value;
            }
        }

        public string ConnectionString { get; set; }
        public SQLiteConnection Connection { get; set; }
        /// <summary>
        /// Edited but not yet committed items keyed by ID; the indexer returns these in place of a
        /// fresh read.
        /// </summary>
        private SortedList<long, T> _changedItems;
        private SortedList<long, T> ChangedItems
        {
            get
            {
                return _changedItems;
            }
            set
            {
                _changedItems = value;
            }
        }
        private string _filename;
        private string FileName
        {
            get
            {
                return _filename;
            }
            set
            {
                this._filename = value;
            }
        }
        public void Dispose()
        {
            // Dispose does nothing on a second call, because Connection is set to null at the end.
            if (Connection != null)
            {
                var item = ConnectionItem.ConnectionList.Find(n => n.FileName == FileName);
                // The schema is taken off the shared entry, so T can be opened on the file again.
                item.Schemas.Remove(TableSchema);
                Interlocked.Decrement(ref item.Count);
                // Only the last collection on the file closes the connection and removes the
                // shared entry.
                if (item.Count == 0)
                {
                    Connection.Close();
                    Connection.Dispose();
                    ConnectionItem.ConnectionList.Remove(item);
                }
                Connection = null;
            }
        }
        /// <summary>
        /// Each changed item is written with an UPDATE whose WHERE clause is completed with its ID,
        /// and Dapper binds the item's properties as parameters.
        /// </summary>
        public void Commit()
        {
            if (ChangedItems.Count > 0)
            {
                foreach (var item in ChangedItems.Values)
                {
                    var query = SqlHelper.BuildUpdateQuery(typeof(T), true, true);
                    // ID is read by reflection, so T must have a property named ID.
                    var id = type.GetProperty("ID").GetValue(item);
                    query += $" = {id}";
                    Connection.Execute(query, item);
                }
                ChangedItems.Clear();
                // The map is rebuilt after the writes so positions reflect the table again.
                UpdateIndexToIdMap();
            }
        }
        public void CreateTable()
        {
            var query = SqlHelper.BuildCreateTableQuery(type);
            Connection.Execute(query);
        }
        public void DropTable()
        {
            var query = SqlHelper.BuildDropTableQuery(type);
            Connection.Execute(query);
        }
        /// <summary>
        /// Counts sqlite_master rows of type table with this table's name; a null Connection gives
        /// a null list and so false.
        /// </summary>
        public bool IsTableExist()
        {
            var query = "SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = '{0}'";
            query = string.Format(query, this.TableSchema.Table.Name);

            // Exactly one matching row means the table exists.
            var count = Connection?.Query<int>(query).ToList();
            if (count?.Count() > 0 && count?.First() == 1)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Reads every primary key, numbers them 0, 1, 2… in read order and returns the largest.
        /// Keys 3, 7 and 9 give {0:3, 1:7, 2:9} and return 9; an empty table returns 0.
        /// </summary>
        private int UpdateIndexToIdMap()
        {
            var max = 0;
            var new_index = 0;
            var keys = Connection.Query<int>("SELECT " + this.PrimaryColumnSchema.Column.Name + " FROM " + this.TableSchema.Table.Name);
            IndexToId.Clear();
            foreach (var key in keys)
            {
                IndexToId.Add(new_index++, key);
                max = Math.Max(max, key);
            }
            return max;
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChangedEventArgs args = GetPropertyChangedEventArgs(propertyName);
                PropertyChanged(this, args);
            }
        }

        /// <summary>
        /// Throws ArgumentException for a null or empty name; otherwise returns the cached args for
        /// the name, creating them on first use.
        /// </summary>
        public PropertyChangedEventArgs GetPropertyChangedEventArgs(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentException("propertyName cannot be null or empty.");
            }
            PropertyChangedEventArgs args;
            lock (_sysLock)
            {
                if (!_eventPropertyChangeArgCache.TryGetValue(propertyName, out args))
                {
                    _eventPropertyChangeArgCache.Add(propertyName, args = new System.ComponentModel.PropertyChangedEventArgs(propertyName));
                }
            }
            return args;
        }

        /// <summary>
        /// Handler hooked on items by Add and the indexer; any property change marks the whole item
        /// as changed.
        /// </summary>
        private void SQLiteCollection_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The ID is unboxed as long, so T's ID property must be declared long or this throws
            // InvalidCastException.
            var id = (long)type.GetProperty("ID").GetValue(sender);
            // Removing before adding replaces the stored reference with the latest sender, as
            // SortedList.Add throws on a duplicate key.
            if (ChangedItems.ContainsKey(id))
            {
                ChangedItems.Remove(id);
                ChangedItems.Add(id, (T)sender);
            }
            else
            {
                ChangedItems.Add(id, (T)sender);
            }
        }

        /// <summary>
        /// Runs a COUNT query on every access; nothing is cached.
        /// </summary>
        public int Count
        {
            get
            {
                var query = SqlHelper.BuildCountPrimaryQuery(typeof(T));
                var items = Connection?.Query<int>(query);
                return items.First();
            }
        }
        public bool IsSynchronized
        {
            get
            {
                return true;
            }
        }
        public object SyncRoot
        {
            get
            {
                return sysLock;
            }
        }
        public void CopyTo(Array array, int index)
        {
            if (IsReadOnly)
            {
                throw new System.Data.ReadOnlyException();
            }
            if (array == null)
            {
                throw new System.ArgumentNullException();
            }
            if (array.Length != array.GetLength(0))
            {
                throw new System.ArgumentException();
            }
            if (index < 0)
            {
                throw new System.ArgumentOutOfRangeException();
            }
            throw new System.NotSupportedException();
        }
        public int CopyTo(System.Collections.Generic.List<T> list, int index, int count)
        {
            return CopyRowsTo(list, index, count);
        }
        public int CopyTo(System.Collections.ObjectModel.Collection<T> list, int index, int count)
        {
            return CopyRowsTo(list, index, count);
        }
        public int CopyTo(System.Collections.ObjectModel.ObservableCollection<T> list, int index, int count)
        {
            return CopyRowsTo(list, index, count);
        }
        /// <summary>
        /// Shared body of the three CopyTo overloads: appends the selected rows to the target and
        /// returns how many were added.
        /// </summary>
        private int CopyRowsTo(ICollection<T> list, int index, int count)
        {
            var query = SqlHelper.BuildSelectQuery(typeof(T), false, true, null);
            // The appended text finishes the built query's condition with index as a value to
            // compare against, and caps the result at count rows.
            query += string.Format(" >= {0} LIMIT {1}", index, count);
            var items = Connection?.Query<T>(query)?.ToList();
            foreach (var item in items)
            {
                list.Add(item);
            }
            return items.Count();
        }
        public bool IsReadOnly
        {
            get
            {
                return _isreadonly;
            }
            set
            {
                if (_isreadonly != value)
                {
                    _isreadonly = value;
                    RaisePropertyChanged(nameof(IsReadOnly));
                }
            }
        }

        /// <summary>
        /// Inserts the row, rebuilds the map, writes the largest key back to the item, then starts
        /// tracking its edits and raises Add.
        /// </summary>
        public void Add(T item)
        {
            if (IsReadOnly)
            {
                throw new System.Data.ReadOnlyException();
            }
            var query = SqlHelper.BuildInsertQuery(typeof(T), false);
            Connection?.Execute(query, item);
            // The key is not returned by the insert, so it is read back as the largest primary key
            // after the map rebuild; with keys 3, 7 and a new row 8, the item gets 8.
            var max = UpdateIndexToIdMap();
            PrimaryColumnSchema.Property.SetValue(item, max);
            // Tracking begins only after the key is set, so later edits are stored under the right
            // ID.
            if (item is INotifyPropertyChanged)
            {
                (item as INotifyPropertyChanged).PropertyChanged += SQLiteCollection_PropertyChanged;
            }
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));
        }
        /// <summary>
        /// The non-generic Add returns -1 when read-only instead of throwing, and returns the rows
        /// affected by the insert otherwise.
        /// </summary>
        public int Add(object item)
        {
            if (IsReadOnly)
            {
                return -1;
            }
            var query = SqlHelper.BuildInsertQuery(typeof(T), false);
            var rowAffected = Connection?.Execute(query, item);
            UpdateIndexToIdMap();
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));

            return rowAffected.Value;
        }
        /// <summary>
        /// All inserts run in one transaction, then the map is rebuilt once and one Add event
        /// carries the whole list.
        /// </summary>
        public void AddRange(IEnumerable<T> items)
        {
            if (IsReadOnly)
            {
                throw new System.Data.ReadOnlyException();
            }
            var query = SqlHelper.BuildInsertQuery(typeof(T), false);
            // The input is listed first so it is enumerated once and the event gets the same items
            // that were inserted.
            var list = items.ToList();
            using (var transaction = Connection.BeginTransaction())
            {
                foreach (var item in list)
                {
                    Connection?.Execute(query, item, transaction);
                }
                transaction.Commit();
            }
            UpdateIndexToIdMap();
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, list));
        }
        public void Clear()
        {
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
        public bool Contains(T item)
        {
            throw new System.NotSupportedException();
        }
        public bool Contains(object value)
        {
            throw new System.NotSupportedException();
        }
        public void CopyTo(T[] array, int arrayIndex)
        {
            if (IsReadOnly)
            {
                throw new System.Data.ReadOnlyException();
            }
            if (array == null)
            {
                throw new System.ArgumentNullException();
            }
            if (array.Length != array.GetLength(0))
            {
                throw new System.ArgumentException();
            }
            if (arrayIndex < 0)
            {
                throw new System.ArgumentOutOfRangeException();
            }
            throw new System.NotSupportedException();
        }
        /// <summary>
        /// The delete query is built from the item; the result is true only when exactly one row
        /// was deleted, and the Remove event is raised either way.
        /// </summary>
        public bool Remove(T item)
        {
            if (IsReadOnly)
            {
                throw new System.Data.ReadOnlyException();
            }
            var query = SqlHelper.BuildDeleteQuery(typeof(T), false, item);
            var rowAffected = Connection?.Execute(query, item);
            UpdateIndexToIdMap();
            var ret = rowAffected == 1;
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item));
            return ret;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return new SQLiteEnumurator<T>(this);
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public bool IsFixedSize
        {
            get { return false; }
        }
        /// <summary>
        /// Positions are resolved through IndexToId, so an index outside 0 to Count-1 throws from
        /// the SortedList lookup.
        /// </summary>
        public Object this[int index]
        {
            get
            {
                var query = SqlHelper.BuildSelectQuery(typeof(T), true, true, null);
                // ChangedItems is keyed by ID, so the position is turned into its ID first and an
                // edited, not yet committed item comes back as edited.
                var id = IndexToId[index];
                if (ChangedItems.ContainsKey(id))
                {
                    return ChangedItems[id];
                }
                else
                {
                    query += string.Format(" = {0};", id);
                    var item = Connection.Query<T>(query).First();
                    // A freshly read item is hooked so edits made on it go into ChangedItems and
                    // are returned by later reads until Commit.
                    if (item is INotifyPropertyChanged)
                    {
                        (item as INotifyPropertyChanged).PropertyChanged += SQLiteCollection_PropertyChanged;
                    }
                    return item;
                }
            }

            // Setting writes the value to the row at that position at once, without going through
            // ChangedItems or raising CollectionChanged.
            set
            {
                if (IsReadOnly)
                {
                    throw new System.Data.ReadOnlyException();
                }
                var query = SqlHelper.BuildUpdateQuery(typeof(T), true, true);
                // The UPDATE is completed with the key at that position, so the row keeps its key
                // whatever ID the value carries.
                query += string.Format(" = {0}", IndexToId[index]);
                Connection?.Execute(query, value);
            }
        }
        /// <summary>
        /// Looks the item's ID up among the mapped keys; -1 means the ID is not in the map.
        /// </summary>
        public int IndexOf(T item)
        {
            var value = (long)type.GetProperty("ID").GetValue(item);
            return (int)IndexToId.IndexOfValue(value);
        }
        public int IndexOf(object value)
        {
            // Only the low 32 bits of the ID are kept before the lookup, so an ID of 5 matches key
            // 5.
            var val = ((long)value.GetType().GetProperty("ID").GetValue(value) & uint.MaxValue);
            return IndexToId.IndexOfValue(val);
        }
        public void Insert(int index, T item)
        {
            if (IsReadOnly)
            {
                throw new System.Data.ReadOnlyException();
            }
            throw new System.NotSupportedException();
        }
        public void Insert(int index, object value)
        {
            if (IsReadOnly)
            {
                throw new System.Data.ReadOnlyException();
            }
            throw new System.NotSupportedException();
        }
        public void Remove(Object value)
        {
            throw new System.NotSupportedException();
        }
        /// <summary>
        /// Deletes the row at a position and rebuilds the map, so later positions shift down by
        /// one.
        /// </summary>
        public void RemoveAt(int index)
        {
            if (IsReadOnly)
            {
                throw new System.Data.ReadOnlyException();
            }
            var query = SqlHelper.BuildDeleteQuery(typeof(T), true);
            var idx = IndexToId[index];
            // The item is read before the delete so the Remove event can carry it with its old
            // position.
            var item = this[index];
            query += $" = {idx}";
            Connection?.Execute(query);
            UpdateIndexToIdMap();
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
            
        }
    }
}
