/*
 * Pairs a SQLite connection with its file name, the table schemas tied to it and a long counter,
 * while the static ConnectionList holds items for the whole process.
 */
using System.Collections.Generic;
using System.Data.SQLite;

namespace Shared.Data.SQLite
{
    public class ConnectionItem
    {
        public string FileName;
        public List<TableSchema> Schemas;
        public SQLiteConnection Connection;
        public long Count;
        public ConnectionItem()
        {
            Schemas = new List<TableSchema>();
        }
        public static List<ConnectionItem> ConnectionList = new List<ConnectionItem>();
    }
}
