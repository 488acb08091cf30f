/*
 * Walks the collection's table in ascending primary key order, keeping one row read ahead. The
 * constructor loads the row with the smallest key into next; each MoveNext moves next into current
 * and then loads the row with the next larger key. A missing table or any failed query leaves next
 * null, so MoveNext then returns true once more at most and false after that.
 */
using System.Linq;
using System.Collections.Generic;
using Dapper;

namespace Shared.Data.SQLite
{
    public class SQLiteEnumurator<T> : IEnumerator<T>
    {
        public object[] value;
        /// <summary>
        /// Primary key of the row held in next; each step looks for the smallest key above it.
        /// </summary>
        public int index = 0;
        private SQLiteCollection<T> collection;
        private object next;
        private object current;

        public SQLiteEnumurator(SQLiteCollection<T> _collection)
        {
            collection = _collection;
            // With no table, next stays null and the first MoveNext returns false.
            if (!collection.IsTableExist())
            {
                current = null;
                next = null;
                return;
            }

            try
            {
                var query = SqlHelper.BuildMinPrimaryQuery(typeof(T), false);
                var keys = collection.Connection.Query<int>(query);
                this.index = keys.First();

                query = SqlHelper.BuildSelectQuery(typeof(T), true, true, null);
                query += string.Format(" = {0}", this.index);
                var result = collection.Connection.Query<T>(query);
                next = result.First();
            }
            catch (System.Exception)
            {
                next = null;
                return;
            }
        }

        public void Dispose()
        {

        }

        public bool MoveNext()
        {
            var query = SqlHelper.BuildMinPrimaryQuery(typeof(T), true);
            query += string.Format(" > {0} LIMIT 1", this.index);
            // The lookahead row becomes current before the next one is fetched, so the last row is
            // still returned once.
            current = next;
            if (next != null)
            {
                IEnumerable<int> query_int;
                try
                {
                    query_int = collection.Connection.Query<int>(query);
                }
                catch (System.Exception ex)
                {
                    query_int = null;
                    next = null;
                }
                
                if (query_int != null)
                {
                    try
                    {
                        // First throws when no larger key exists; the catch then clears next,
                        // ending the walk after the current row.
                        this.index = query_int.First();

                        var q = SqlHelper.BuildSelectQuery(typeof(T), false, true, null);
                        q += string.Format(" = {0} LIMIT 100", this.index);
                        var table = collection.Connection.Query<T>(q);
                        next = table.First();
                    }
                    catch (System.Exception ex)
                    {
                        Logging.WriteException(ex);
                        next = null;
                    }
                }
            }
            if (current != null) return true;
            return false;
        }

        public void Reset()
        {
            // The first row is fetched again, as the constructor does, so the walk restarts.
            var first = new SQLiteEnumurator<T>(collection);
            this.index = first.index;
            this.next = first.next;
            this.current = null;
        }

        public object Current
        {
            get
            {
                return current;
            }
        }
        T IEnumerator<T>.Current
        {
            get
            {
                return (T)this.Current;
            }
        }
    }
}
