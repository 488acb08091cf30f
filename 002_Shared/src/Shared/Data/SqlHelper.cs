/*
 * Builds SQL statement text for a class by reflecting over its attributes: GetSchema reads the
 * table and database attributes and each property's column, index and description attributes, and
 * caches the result per type. Every builder starts from that schema, skips properties without a
 * column attribute and uses the primary key column for WHERE clauses. Insert and update either
 * write @name placeholders, to be run with a parameter object as Dapper does, or inline each value
 * through ToSqlLiteral. The two static caches are shared by all callers.
 */
using System;
using System.Data.SQLite;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;

namespace Shared.Data
{
    /// <summary>
    /// Reflection result for one type: its table and database attributes and the attributed
    /// properties, in the order GetMembers returned them.
    /// </summary>
    public class TableSchema
    {
        public TableSchema()
        {
            Columns = new List<ColumnSchema>();
        }
        public TableAttribute Table { get; set; }
        public DatabaseAttribute Database { get; set; }
        public List<ColumnSchema> Columns { get; set; }
    }

    /// <summary>
    /// One property with whichever of its three attributes it carries; any one may be null, but
    /// GetSchema never stores an entry where all three are.
    /// </summary>
    public class ColumnSchema
    {
        public ColumnAttribute Column { get; set; }
        public IndexAttribute Index { get; set; }
        public DescriptionAttribute Description { get; set; }
        public PropertyInfo Property { get; set; }
    }

    public static class SqlHelper
    {

        /// <summary>
        /// Keyed by Type.FullName; an entry is added once and then returned on every later call for
        /// that type.
        /// </summary>
        private static SortedList<string, TableSchema> schemas = new SortedList<string, TableSchema>();
        /// <summary>
        /// Only filled when a key is found, so a type without a primary key is scanned again on
        /// each call; that scan stays cheap because the schema itself is cached.
        /// </summary>
        private static SortedList<string, ColumnSchema> primaries = new SortedList<string, ColumnSchema>();

        public static TableSchema GetSchema(Type type)
        {
            TableSchema schema;

            MemberInfo[] members = null;

            if (schemas.TryGetValue(type.FullName, out schema)) { return schema; }
            schema = new TableSchema();
            // Non-public instance members are included, so a private property with a column
            // attribute becomes a column too; static properties are not.
            members = type.GetMembers(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);

            // A type without a TableAttribute leaves Table null, so every builder that reads
            // sch.Table.Name needs one, except create-table when a name is passed in.
            foreach (var attr in type.GetCustomAttributes())
            {
                if (attr is TableAttribute)
                    schema.Table = attr as TableAttribute;

                if (attr is DatabaseAttribute)
                    schema.Database = attr as DatabaseAttribute;
            }

            // The Where filter leaves only properties, so the cast to PropertyInfo holds;
            // Attribute.GetCustomAttribute throws AmbiguousMatchException if a property carries
            // two attributes of one kind.
            foreach (PropertyInfo property in members.Where(f => f.MemberType == MemberTypes.Property))
            {
                var columnAttribute = Attribute.GetCustomAttribute(property, typeof(ColumnAttribute)) as ColumnAttribute;
                var descriptionAttribute = Attribute.GetCustomAttribute(property, typeof(DescriptionAttribute)) as DescriptionAttribute;
                var indexAttribute = Attribute.GetCustomAttribute(property, typeof(IndexAttribute)) as IndexAttribute;

                // A property with none of the three attributes never appears in any built
                // statement.
                if (columnAttribute == null && descriptionAttribute == null && indexAttribute == null)
                    continue;

                schema.Columns.Add(new ColumnSchema()
                {
                    Column = columnAttribute,
                    Index = indexAttribute,
                    Description = descriptionAttribute,
                    Property = property,
                });
            }

            schemas.Add(type.FullName, schema);
            return schema;
        }

        /// <summary>
        /// Returns the first column whose attribute has IsPrimaryKey set, or null; the Build
        /// methods below find the key themselves and don't call this.
        /// </summary>
        public static ColumnSchema GetPrimaryKey(Type type)
        {
            ColumnSchema primary;

            if (primaries.TryGetValue(type.FullName, out primary)) { return primary; }

            var sc = GetSchema(type);

            foreach (var col in sc.Columns)
            {
                if (col == null) { continue; }
                if (col.Column == null) { continue; }

                if (col.Column.IsPrimaryKey == true)
                {
                    primaries.Add(type.FullName, col);
                    return col;
                }
            }

            return null;
        }


        /// <summary>
        /// The table is named by the tablename argument when one is given, otherwise by the
        /// TableAttribute.
        /// </summary>
        public static string BuildCreateTableQuery(Type type, string tablename = null)
        {
            StringBuilder strQuery = new StringBuilder();
            TableSchema sch = GetSchema(type);

            // flag stays true until the first column is written, so a comma goes before every
            // later column and never before the first.
            bool flag = true;
            // Example: Id integer key and Name text not null give "CREATE TABLE T (Id integer
            // PRIMARY KEY AUTOINCREMENT,Name text  NOT NULL)".
            strQuery.Append("CREATE TABLE " + (tablename ?? sch.Table.Name) + " (");
            foreach (var p in sch.Columns)
            {
                if (p == null) { continue; }
                if (p.Column == null) { continue; }

                if (!flag)
                    strQuery.Append(",");
                else
                    flag = false;

                if (p.Column.IsPrimaryKey == true)
                {
                    strQuery.Append(p.Column.Name + " " + p.Column.DbType + " PRIMARY KEY");
                    // SQLite accepts AUTOINCREMENT only on an INTEGER PRIMARY KEY, so it is added
                    // only when DbType is "integer" in any letter case.
                    if (p.Column.DbType.ToLower() == "integer")
                    {
                        strQuery.Append(" AUTOINCREMENT");
                    }

                }
                else
                {
                    strQuery.Append(p.Column.Name + " " + p.Column.DbType + " ");
                }

                // A key column gets no NULL or NOT NULL clause; every other column gets one from
                // CanBeNull.
                if (p.Column.IsPrimaryKey == false)
                {
                    if (p.Column.CanBeNull == true)
                    {
                        strQuery.Append(" NULL");
                    }
                    else
                    {
                        strQuery.Append(" NOT NULL");
                    }
                }

            }
            strQuery.Append(")");
            return strQuery.ToString();
        }

        /// <summary>
        /// Takes the name from TableAttribute only; no override parameter as in create-table.
        /// </summary>
        public static string BuildDropTableQuery(Type type)
        {
            StringBuilder strQuery = new StringBuilder();
            TableSchema sch = GetSchema(type);

            strQuery.Append("DROP TABLE " + sch.Table.Name);

            return strQuery.ToString();
        }

        /// <summary>
        /// Writes one CREATE INDEX per column that has an IndexAttribute, each ending in a
        /// semicolon, all in one string; it is empty when no property is indexed.
        /// </summary>
        public static string BuildCreateIndexQuery(Type type)
        {
            StringBuilder strQuery = new StringBuilder();
            TableSchema sch = GetSchema(type);

            foreach (var p in sch.Columns)
            {

                if (p == null) { continue; }
                if (p.Index == null) { continue; }

                // An indexed property must also carry a ColumnAttribute, since the indexed column
                // comes from p.Column.Name.
                strQuery.Append("CREATE INDEX " + p.Index.Name + " ON " + sch.Table.Name + "(" + p.Column.Name + ");");

            }
            return strQuery.ToString();
        }

        public static string BuildInsertQuery(Type type, bool IsBracketOnly, object obj = null)
        {
            StringBuilder strQuery = new StringBuilder();
            TableSchema sch = GetSchema(type);
            bool flag = true;

            strQuery.Append("INSERT INTO " + sch.Table.Name + " ");

            if (IsBracketOnly == false)
            {
                flag = true;
                strQuery.Append("(");
                foreach (var p in sch.Columns)
                {

                    if (p == null) { continue; }
                    if (p.Column == null) { continue; }

                    // The key column is never in the column list or the values, so the database
                    // supplies it.
                    if (p.Column.IsPrimaryKey)
                        continue;

                    if (!flag)
                        strQuery.Append(",");
                    else
                        flag = false;

                    strQuery.Append(p.Column.Name ?? "");
                }
                strQuery.Append(")");
            }

            if (obj == null)
            {
                flag = true;
                strQuery.Append(" VALUES (");
                foreach (var p in sch.Columns)
                {

                    if (p == null) { continue; }
                    if (p.Column == null) { continue; }

                    if (p.Column.IsPrimaryKey)
                        continue;

                    if (!flag)
                        strQuery.Append(",");
                    else
                        flag = false;

                    // Placeholders use the property name while the column list uses Column.Name.
                    // Example: Name and Age columns give "INSERT INTO T (Name,Age) VALUES
                    // (@Name,@Age);".
                    strQuery.Append("@" + p.Property.Name);
                }
                strQuery.Append(");");
            }
            else
            {
                flag = true;
                strQuery.Append(" VALUES (");
                foreach (var p in sch.Columns)
                {

                    if (p == null) { continue; }
                    if (p.Column == null) { continue; }

                    if (p.Column.IsPrimaryKey)
                        continue;

                    // Lower-casing here makes ToSqlLiteral's Contains checks case-insensitive.
                    string dbType = p.Column.DbType.ToLower();

                    if (!flag)
                        strQuery.Append(",");
                    else
                        flag = false;

                    strQuery.Append(ToSqlLiteral(dbType, p.Property.GetValue(obj)));
                }
                strQuery.Append(")");
            }
            return strQuery.ToString();
        }

        /// <summary>
        /// The value as inline SQL, for the insert and update builders. A null value is written as
        /// NULL. Types containing int, long or boolean are written bare; all others are quoted with
        /// single quotes doubled, so "O'Neil" becomes 'O''Neil'.
        /// </summary>
        private static string ToSqlLiteral(string dbType, object value)
        {
            if (value == null)
            {
                return "NULL";
            }
            // A substring match: "integer", "bigint" and "tinyint" all hit "int", so 42 is written
            // as 42, while a "text" value is quoted.
            if (dbType.Contains("int") || dbType.Contains("long") || dbType.Contains("boolean"))
            {
                return string.Format("{0}", value);
            }
            // Convert.ToString uses the current culture, so a DateTime or double is written in
            // that culture's format, not as the ticks text the type handlers use.
            return string.Format("'{0}'", Convert.ToString(value).Replace("'", "''"));
        }

        public static string BuildUpdateQuery(Type type, bool IsBracketOnly, bool IsAttachPrimaryCondition, object obj = null)
        {
            StringBuilder strQuery = new StringBuilder();
            TableSchema sch = GetSchema(type);
            ColumnSchema clm = null;
            bool flag = true;

            strQuery.Append("UPDATE " + sch.Table.Name + " SET ");

            foreach (var p in sch.Columns)
            {
                if (p == null) { continue; }
                if (p.Column == null) { continue; }

                if (p.Column.IsPrimaryKey)
                {
                    clm = p;
                    break;
                }

            }


            foreach (var p in sch.Columns)
            {

                if (p == null) { continue; }
                if (p.Column == null) { continue; }

                // clm is set again on each key column, so when several columns are keys the last
                // one is used in the WHERE clause.
                if (p.Column.IsPrimaryKey)
                {
                    clm = p;
                    continue;
                }

                string dbType = p.Column.DbType.ToLower();

                if (!flag)
                    strQuery.Append(",");
                else
                    flag = false;

                if (IsBracketOnly == true)
                {
                    // The placeholder uses the column name, not the property name as insert does,
                    // so the parameter object needs members named like the columns.
                    strQuery.Append(p.Column.Name + " = @" + p.Column.Name + " ");
                }
                else if (obj != null)
                {
                    // Example: Name "Ann" and Age 3 give "Name = 'Ann',Age = 3".
                    strQuery.Append(p.Column.Name + " = " + ToSqlLiteral(dbType, p.Property.GetValue(obj)));
                }
            }

            if (obj != null && clm != null)
            {
                // Even with values inlined, the key stays a parameter named for its property, so
                // the statement still needs obj or another object supplying it as a parameter.
                strQuery.Append(" WHERE " + clm.Column.Name + " = @" + clm.Property.Name);
            }
            else if (IsAttachPrimaryCondition == true && clm != null)
            {
                // The text ends at the key column's name, so it is not complete SQL until a
                // comparison such as " = 5" is appended.
                strQuery.Append(" WHERE " + clm.Column.Name);
            }

            return strQuery.ToString();
        }

        /// <summary>
        /// IsBracket lists the columns by name, otherwise "*" is used; the WHERE clause follows the
        /// same rules as in the update builder.
        /// </summary>
        public static string BuildSelectQuery(Type type, bool IsBracket, bool IsAttachPrimaryCondition, object obj = null)
        {
            StringBuilder strQuery = new StringBuilder();
            TableSchema sch = GetSchema(type);

            ColumnSchema clm = null;
            bool flag = true;

            strQuery.Append("SELECT ");

            if (IsBracket)
            {

                foreach (var p in sch.Columns)
                {
                    if (p == null) { continue; }
                    if (p.Column == null) { continue; }

                    if (!flag)
                        strQuery.Append(",");
                    else
                        flag = false;


                    strQuery.Append(p.Column.Name ?? "");

                    // In this branch clm ends as the last key column, while the "*" branch stops
                    // at the first.
                    if (p.Column.IsPrimaryKey)
                        clm = p;


                }
            }
            else
            {
                foreach (var p in sch.Columns)
                {
                    if (p == null) { continue; }
                    if (p.Column == null) { continue; }

                    if (p.Column.IsPrimaryKey)
                    {
                        clm = p;
                        break;
                    }
                }
                strQuery.Append(" * ");
            }

            strQuery.Append(" FROM " + sch.Table.Name);

            if (obj != null && clm != null)
            {
                // The key is a parameter named for its property, so the statement is run with obj
                // as its parameters: an object with Id 5 gives "WHERE Id = @Id" with @Id = 5.
                strQuery.Append(string.Format(" WHERE {0} = @{1}", clm.Column.Name, clm.Property.Name));
            }
            else if (IsAttachPrimaryCondition && clm != null)
            {
                // As in update, the statement ends at the key column's name and needs a comparison
                // appended.
                strQuery.Append(" WHERE " + clm.Column.Name);
            }

            return strQuery.ToString();
        }

        /// <summary>
        /// Uses the last key column found; a type with no key column leaves clm null and throws
        /// NullReferenceException. Example: "SELECT MAX(Id) FROM T".
        /// </summary>
        public static string BuildMaxPrimaryQuery(Type type, bool IsAttachPrimaryCondition)
        {
            TableSchema sch = GetSchema(type);
            ColumnSchema clm = null;

            foreach (var p in sch.Columns)
            {
                if (p == null) { continue; }
                if (p.Column == null) { continue; }

                if (p.Column.IsPrimaryKey)
                    clm = p;
            }

            // With IsAttachPrimaryCondition the statement ends at "WHERE Id" and needs a condition
            // appended.
            if (IsAttachPrimaryCondition)
                return "SELECT MAX(" + clm.Column.Name + ") FROM " + sch.Table.Name + " WHERE " + clm.Column.Name;
            else
                return "SELECT MAX(" + clm.Column.Name + ") FROM " + sch.Table.Name;
        }

        /// <summary>
        /// Same rules as the MAX builder, with MIN.
        /// </summary>
        public static string BuildMinPrimaryQuery(Type type, bool IsAttachPrimaryCondition)
        {
            TableSchema sch = GetSchema(type);
            ColumnSchema clm = null;

            foreach (var p in sch.Columns)
            {
                if (p == null) { continue; }
                if (p.Column == null) { continue; }


                if (p.Column.IsPrimaryKey)
                    clm = p;
            }

            if (IsAttachPrimaryCondition)
                return "SELECT MIN(" + clm.Column.Name + ") FROM " + sch.Table.Name + " WHERE " + clm.Column.Name;
            else
                return "SELECT MIN(" + clm.Column.Name + ") FROM " + sch.Table.Name;
        }

        /// <summary>
        /// Counts every row with COUNT(*); the key column plays no part.
        /// </summary>
        public static string BuildCountPrimaryQuery(Type type)
        {
            TableSchema sch = GetSchema(type);
            return "SELECT COUNT(*) FROM " + sch.Table.Name;
        }

        /// <summary>
        /// With no obj and IsAttachPrimaryCondition false, no WHERE is added and "DELETE FROM T"
        /// removes every row.
        /// </summary>
        public static string BuildDeleteQuery(Type type, bool IsAttachPrimaryCondition, object obj = null)
        {
            StringBuilder strQuery = new StringBuilder();
            TableSchema sch = GetSchema(type);
            ColumnSchema clm = null;

            foreach (var p in sch.Columns)
            {
                if (p == null) { continue; }
                if (p.Column == null) { continue; }

                if (p.Column.IsPrimaryKey)
                {
                    clm = p;
                }
            }

            strQuery.Append("DELETE FROM " + sch.Table.Name);
            if (obj != null && clm != null)
            {
                // Example: an object whose key property Id is 7, passed as parameters, gives
                // "DELETE FROM T WHERE Id = @Id" with @Id = 7.
                strQuery.Append(string.Format(" WHERE {0} = @{1}", clm.Column.Name, clm.Property.Name));
            }
            else if (IsAttachPrimaryCondition && clm != null)
            {
                strQuery.Append(" WHERE " + clm.Column.Name);
            }

            return strQuery.ToString();
        }

    }
}
