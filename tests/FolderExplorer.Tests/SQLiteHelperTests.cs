using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Dapper;
using Shared.Data;
using Shared.Data.SQLite;
using Xunit;

namespace FolderExplorer.Tests
{
    [Table(Name = "Stamp")]
    public class Stamp
    {
        [Column(Name = "ID", DbType = "integer", IsPrimaryKey = true)]
        public long ID { get; set; }

        [Column(Name = "Time", DbType = "nvarchar(64)")]
        public DateTimeOffset Time { get; set; }
    }

    [Table(Name = "Note")]
    public class Note
    {
        [Column(Name = "ID", DbType = "integer", IsPrimaryKey = true)]
        public long ID { get; set; }

        [Column(Name = "Text", DbType = "nvarchar(64)", CanBeNull = true)]
        internal string Text { get; set; }
    }

    public class SQLiteHelperTests : IDisposable
    {
        private readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".fed");
        private readonly SQLiteHelper helper;

        public SQLiteHelperTests()
        {
            helper = new SQLiteHelper(file);
            helper.CreateTable(typeof(Item));
            helper.InsertRange(new object[] { new Item { Name = "a" }, new Item { Name = "b" } });
        }

        public void Dispose()
        {
            helper.Dispose();
            File.Delete(file);
        }

        [Fact]
        public void UpdateOrInsertFindsTheRowByItsKey()
        {
            Assert.True(helper.IsExist<Item>(new Item { ID = 2 }));
            Assert.False(helper.IsExist<Item>(new Item { ID = 3 }));

            helper.UpdateOrInsert<Item>(new Item { ID = 2, Name = "b2" });
            helper.UpdateOrInsert<Item>(new Item { ID = 3, Name = "c" });
            Assert.Equal(new[] { "a", "b2", "c" }, helper.Select<Item>().OrderBy(x => x.ID).Select(x => x.Name));
        }

        [Fact]
        public void UpdateChangesOnlyTheObjectsRow()
        {
            helper.Update(new Item { ID = 1, Name = "a2" });
            Assert.Equal(new[] { "a2", "b" }, helper.Select<Item>().OrderBy(x => x.ID).Select(x => x.Name));
        }

        [Fact]
        public void SelectTakesAWhereCondition()
        {
            Assert.Equal(new[] { "a" }, helper.Select<Item>(" WHERE ID = 1").Select(x => x.Name));
        }

        [Fact]
        public void InlineInsertWritesTheObjectsValuesAndNull()
        {
            using (var connection = new SQLiteConnection("Data Source=:memory:"))
            {
                connection.Open();
                connection.Execute(SqlHelper.BuildCreateTableQuery(typeof(Note)));
                connection.Execute(SqlHelper.BuildInsertQuery(typeof(Note), false, new Note { Text = "O'Neil" }));
                connection.Execute(SqlHelper.BuildInsertQuery(typeof(Note), false, new Note()));
                Assert.Equal(new[] { "O'Neil", null }, connection.Query<string>("SELECT Text FROM Note ORDER BY ID"));
            }
        }

        [Fact]
        public void DateTimeOffsetReadsBackAsStored()
        {
            var time = new DateTimeOffset(2024, 2, 29, 13, 14, 15, TimeSpan.FromHours(9)).AddTicks(1234);
            helper.CreateTable(typeof(Stamp));
            helper.Insert(new Stamp { Time = time });
            var stored = helper.Select<Stamp>().Single().Time;
            Assert.Equal(time, stored);
            Assert.Equal(time.Offset, stored.Offset);
        }
    }
}
