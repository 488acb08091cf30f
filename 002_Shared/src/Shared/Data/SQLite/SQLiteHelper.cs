using Dapper;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Shared.Data.SQLite
{
    /// <summary>
    /// Wraps one SQLite connection that is opened in the constructor and held open until Dispose.
    /// Every method shares that single connection, so callers must not dispose it while another
    /// thread is still using it.
    /// </summary>
    public class SQLiteHelper : IDisposable
    {
        #region ##### fields & properties #####

        /// <summary>
        /// SQLiteConnection
        /// </summary>
        private readonly SQLiteConnection _sqliteConnection;

        /// <summary>
        /// ConnectionString
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// dictionary save Insert command
        /// </summary>
        private Dictionary<string, string> dicInsertQuery = new Dictionary<string, string>();

        /// <summary>
        /// dictionary save Update command
        /// </summary>
        private Dictionary<string, QueryPair> dicUpdateQuery = new Dictionary<string, QueryPair>();

        /// <summary>
        /// dictionary save Select command for object
        /// </summary>
        private Dictionary<string, QueryPair> dicSelectObjQuery = new Dictionary<string, QueryPair>();

        /// <summary>
        /// dictionary save Select command of string
        /// </summary>
        private Dictionary<string, QueryPair> dicSelectStrQuery = new Dictionary<string, QueryPair>();

        /// <summary>
        /// dictionary save Delete command
        /// </summary>
        private Dictionary<string, QueryPair> dicDeleteQuery = new Dictionary<string, QueryPair>();
        #region ##### class QueryPair #####

        public class QueryPair
        {
            /// <summary>
            /// Query / query for insert, or SQLHeader
            /// </summary>
            public string Query { get; set; }

            /// <summary>
            /// Query Value
            /// </summary>
            public string PrimaryKey { get; set; }


            /// <summary>
            /// have DateTime property Type
            /// </summary>
            public bool IsDateTime { get; set; }

            /// <summary>
            /// have String property Type
            /// </summary>
            public bool IsString { get; set; }
        }

        #endregion

        /// <summary>
        /// lock Insert object
        /// </summary>
        private object lockInsert = new object();

        /// <summary>
        /// lock Update object
        /// </summary>
        private object lockUpdate = new object();

        /// <summary>
        /// lock SelectObj object
        /// </summary>
        private object lockSelectObj = new object();

        /// <summary>
        /// lock SelectStr object
        /// </summary>
        private object lockSelectStr = new object();

        /// <summary>
        /// lock Delete object
        /// </summary>
        private object lockDelete = new object();

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public SQLiteHelper(string datafile)
        {
            // Dapper type handlers are registered globally on SqlMapper, so each new instance
            // registers them again and the registration affects every Dapper call in the process.
            // Dapper's own mapping of the two types is removed first, or it would write them
            // without the handlers' SetValue.
            SqlMapper.RemoveTypeMap(typeof(DateTime));
            SqlMapper.RemoveTypeMap(typeof(DateTimeOffset));
            SqlMapper.AddTypeHandler(new DateTimeTypeHandler());
            SqlMapper.AddTypeHandler(new DateTimeOffsetTypeHandler());

            // Normal sync mode plus an in-memory journal cut down on disk writes. The trade-off is
            // that a crash in the middle of a transaction can leave the database file in an
            // inconsistent state.
            var connectionStringBuilder = new SQLiteConnectionStringBuilder
            {
                DataSource = datafile,
                SyncMode = SynchronizationModes.Normal,
                JournalMode = SQLiteJournalModeEnum.Memory
            };
            ConnectionString = connectionStringBuilder.ToString();

            // The connection is opened straight away, so a bad path or a locked file throws here
            // in the constructor rather than on the first query.
            _sqliteConnection = new SQLiteConnection(ConnectionString);
            _sqliteConnection.Open();
        }


        public void Dispose()
        {
            // This null check only matters if the constructor threw before the field was assigned.
            // Calling Dispose a second time still reaches Close on an already disposed connection.
            if (_sqliteConnection != null)
            {
                _sqliteConnection.Close();
                _sqliteConnection.Dispose();
            }
        }

        public void GetTables()
        {
            // The two literals are joined with no space between them, which produces "'table'ORDER
            // BY 1".
            var query = "SELECT name FROM sqlite_master WHERE type = 'table'" + "ORDER BY 1";
            // The query result is kept in a local variable only, so this method returns nothing to
            // the caller.
            var result = _sqliteConnection.Query(query).AsList();
        }

        #region Execute / Query

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Execute(string query)
        {
            using (var cmd = new SQLiteCommand(query, _sqliteConnection))
            {
                cmd.ExecuteNonQuery();
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IEnumerable<T> Query<T>(string query)
        {
            return _sqliteConnection.Query<T>(query);
        }

        #endregion

        #region Table Function

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SQLiteTransaction BeginTransaction()
        {
            return _sqliteConnection.BeginTransaction();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Commit(SQLiteTransaction tran)
        {
            tran.Commit();
        }

        #endregion

        #region Database Function

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CreateTable(Type type)
        {
            // CREATE TABLE and CREATE INDEX run as two separate commands. If the index command
            // fails, the table has already been created.
            var createTableQuery = SqlHelper.BuildCreateTableQuery(type, null);
            var createIndexQuery = SqlHelper.BuildCreateIndexQuery(type);

            using (var cmd = new SQLiteCommand(createTableQuery, _sqliteConnection))
            {
                cmd.ExecuteNonQuery();
            }
            using (var cmd = new SQLiteCommand(createIndexQuery, _sqliteConnection))
            {
                cmd.ExecuteNonQuery();
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CompactDatabase()
        {
            // VACUUM cannot run inside an open transaction, so this must not be called between
            // BeginTransaction and Commit.
            using (var cmd = new SQLiteCommand("VACUUM", _sqliteConnection))
            {
                cmd.ExecuteNonQuery();
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RebuildIndex()
        {
            using (var cmd = new SQLiteCommand("REINDEX", _sqliteConnection))
            {
                cmd.ExecuteNonQuery();
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DropTable(Type type)
        {
            var query = SqlHelper.BuildDropTableQuery(type);
            using (var cmd = new SQLiteCommand(query, _sqliteConnection))
            {
                cmd.ExecuteNonQuery();
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsTableExist(Type type)
        {
            // If the type has no TableAttribute, GetCustomAttribute returns null and reading
            // table.Name throws NullReferenceException.
            var table = (TableAttribute)Attribute.GetCustomAttribute(type, typeof(TableAttribute));

            // The table name is passed as a parameter, so any name string matches literally.
            // Exactly one row means the table exists.
            var result = _sqliteConnection.Query("SELECT name FROM sqlite_master WHERE type = 'table' AND name = @name;", new { name = table.Name }).AsList();
            if (result.Count != 1)
            {
                return false;
            }

            return true;
        }

        #endregion

        #region Data Function       
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsExist<T>(object obj, SQLiteTransaction transaction = null)
        {
            // The transaction argument is never passed on to Select, so this check runs outside
            // the caller's transaction.
            return Select<T>(obj).Any();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void UpdateOrInsert<T>(object obj, SQLiteTransaction transaction = null)
        {
            // The existence check and the write run under the update lock, so two callers cannot
            // both see no row and both insert.
            lock (lockUpdate)
            {
                var isExist = Select<T>(obj).Any();

                if (isExist)
                {
                    // This is the overload that builds its WHERE clause from the primary key, so obj
                    // must carry its key values.
                    Update(obj, transaction);
                }
                else
                {
                    Insert(obj, transaction);
                }
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Insert(object obj, SQLiteTransaction transaction = null)
        {
            var query = SqlHelper.BuildInsertQuery(obj.GetType(), false, null);
            _sqliteConnection.Execute(query, obj, transaction);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void InsertRange(IEnumerable<object> objects, SQLiteTransaction transaction = null)
        {
            lock (lockInsert)
            {
                // objects is enumerated once. The SQL is built from the type of the first element
                // only, so every item must be of that same type. An empty sequence inserts nothing.
                var items = objects.ToArray();
                if (items.Length == 0) return;
                var query = SqlHelper.BuildInsertQuery(items[0].GetType(), false, null);

                if (items.Length == 1)
                {
                    _sqliteConnection.Execute(query, items[0], transaction);
                }
                else
                {
                    // When Dapper gets an array as the parameter object, it executes the statement
                    // once per element, in order.
                    _sqliteConnection.Execute(query, items, transaction);
                }
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Update(object obj, string condition, SQLiteTransaction transaction = null)
        {
            lock (lockUpdate)
            {
                var query = SqlHelper.BuildUpdateQuery(obj.GetType(), true, false, null);
                if (!string.IsNullOrWhiteSpace(condition))
                {
                    // condition is pasted into the SQL as raw text, so it must already be valid
                    // SQL without "WHERE". For example, "Id = @Id" becomes " WHERE Id = @Id;",
                    // with @Id filled from obj.
                    query += " WHERE " + condition + ";";
                }
                _sqliteConnection.Execute(query, obj, transaction);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Update(object obj, SQLiteTransaction transaction = null)
        {
            lock (lockUpdate)
            {
                // Passing obj makes the builder add the primary-key match, "WHERE Id = @Id", which
                // Dapper fills from obj.
                var query = SqlHelper.BuildUpdateQuery(obj.GetType(), true, true, obj);
                _sqliteConnection.Execute(query, obj, transaction);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IEnumerable<T> Select<T>(string condition = null, string table = null)
        {
            lock (lockSelectStr)
            {
                var query = SqlHelper.BuildSelectQuery(typeof(T), false, false, null);

                if (!string.IsNullOrWhiteSpace(condition))
                {
                    // condition is appended with no separator in between, so it has to supply its
                    // own leading keyword, such as " WHERE Id = 1".
                    query += condition + ";";
                }

                // Dapper buffers query results by default, so the rows are read before the lock is
                // released. The table parameter is not used.
                return _sqliteConnection.Query<T>(query);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IEnumerable<T> Select<T>(object obj, string table = null)
        {
            lock (lockSelectStr)
            {
                // The builder matches the primary key as a parameter, which Dapper fills from obj.
                var query = SqlHelper.BuildSelectQuery(typeof(T), false, false, obj);
                return _sqliteConnection.Query<T>(query, obj);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int Delete<T>(string condition = null, SQLiteTransaction transaction = null)
        {
            var query = SqlHelper.BuildDeleteQuery(typeof(T), false, null);
            if (!string.IsNullOrWhiteSpace(condition))
            {
                // condition is appended verbatim, with no WHERE added. A null or blank condition
                // deletes every row in the table.
                query += condition;
            }

            // Returns the number of rows that were deleted.
            return _sqliteConnection.Execute(query, transaction: transaction);
        }

        #endregion
    }
}
